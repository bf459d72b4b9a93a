/*
 * Maps a match-type label to an EntityQueryOp for building query clauses; the labels and results
 * are the same as in cAddress.cFilterType, and an unrecognised label yields EQ.
 */
namespace TimeCard.Helper_Classes
{
    using IdeaBlade.Persistence;

    public class cInvBuildFilterTypes
    {
        /// <summary>
        /// These constants are the exact strings that getOpType's cases compare against, so passing
        /// one of them selects its operator.
        /// </summary>
        public const string typeBetween = "Between";
        public const string typeContains = "Contains";
        public const string typeExact = "Exact";
        public const string typeGreaterEqual = "Greater or Equal to";
        public const string typeGreaterThan = "Greater Than";
        public const string typeLessEqual = "Less Than or Equal to";
        public const string typeLessThan = "Less Than";
        public const string typeStartsWith = "Starts With";

        /// <summary>
        /// eQ starts as EQ and is replaced only by a matching case, so null, "" or a label
        /// differing in case, such as "starts with", comes back as EQ.
        /// </summary>
        public static EntityQueryOp getOpType(string typeString)
        {
            EntityQueryOp eQ = EntityQueryOp.EQ;
            switch (typeString)
            {
                case "Exact":
                    eQ = EntityQueryOp.EQ;
                    break;

                case "Starts With":
                    eQ = EntityQueryOp.StartsWith;
                    break;

                case "Contains":
                    eQ = EntityQueryOp.Contains;
                    break;

                case "Greater Than":
                    eQ = EntityQueryOp.GT;
                    break;

                case "Less Than":
                    eQ = EntityQueryOp.LT;
                    break;

                case "Greater or Equal to":
                    eQ = EntityQueryOp.GE;
                    break;

                case "Less Than or Equal to":
                    eQ = EntityQueryOp.LE;
                    break;

                case "Between":
                    eQ = EntityQueryOp.Between;
                    break;
            }
            return eQ;
        }
    }
}
