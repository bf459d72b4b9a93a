// Stand-in for the DevExpress WinForms controls, which no registry serves: a small replacement over
// System.Windows.Forms with only the members TimeCard's form uses. Skins are a renderer and are not
// rebuilt: LookAndFeel.SkinName is kept as a plain value.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }

    /// <summary>Font and colour of a control, applied to it where the matching option is on.</summary>
    public class AppearanceObject
    {
        readonly Control mOwner;
        Font mFont;
        Color mForeColor = Color.Empty;

        public AppearanceObject(Control pOwner)
        {
            mOwner = pOwner;
            Options = new AppearanceOptions(this);
        }

        public AppearanceOptions Options { get; private set; }

        public Font Font
        {
            get { return mFont; }
            set { mFont = value; Apply(); }
        }

        public Color ForeColor
        {
            get { return mForeColor; }
            set { mForeColor = value; Apply(); }
        }

        internal void Apply()
        {
            if (Options.UseFont && mFont != null)
                mOwner.Font = mFont;
            if (Options.UseForeColor && !mForeColor.IsEmpty)
                mOwner.ForeColor = mForeColor;
        }
    }

    public class AppearanceOptions
    {
        readonly AppearanceObject mAppearance;
        bool mUseFont;
        bool mUseForeColor;

        public AppearanceOptions(AppearanceObject pAppearance)
        {
            mAppearance = pAppearance;
        }

        public bool UseFont
        {
            get { return mUseFont; }
            set { mUseFont = value; mAppearance.Apply(); }
        }

        public bool UseForeColor
        {
            get { return mUseForeColor; }
            set { mUseForeColor = value; mAppearance.Apply(); }
        }
    }
}

namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel
    {
        public string SkinName { get; set; }
    }
}

namespace DevExpress.XtraEditors
{
    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }

    public class XtraForm : Form
    {
        public XtraForm()
        {
            LookAndFeel = new UserLookAndFeel();
        }

        public UserLookAndFeel LookAndFeel { get; private set; }
    }

    public class SimpleButton : Button
    {
        public SimpleButton()
        {
            Appearance = new AppearanceObject(this);
        }

        public AppearanceObject Appearance { get; private set; }
    }

    public class LabelControl : Label
    {
        LabelAutoSizeMode mAutoSizeMode = LabelAutoSizeMode.Default;

        public LabelControl()
        {
            Appearance = new AppearanceObject(this);
        }

        public AppearanceObject Appearance { get; private set; }

        public LabelAutoSizeMode AutoSizeMode
        {
            get { return mAutoSizeMode; }
            // Any mode other than None sets plain Label.AutoSize, which widens the label to fit
            // its text. DevExpress's Vertical mode instead keeps the width fixed and wraps the
            // text downwards.
            set { mAutoSizeMode = value; AutoSize = value != LabelAutoSizeMode.None; }
        }
    }

    public class TextEdit : TextBox
    {
        public TextEdit()
        {
            Properties = new RepositoryItemTextEdit(this);
        }

        public RepositoryItemTextEdit Properties { get; private set; }

        public object EditValue
        {
            get { return Text; }
            set { Text = value == null ? "" : value.ToString(); }
        }
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemTextEdit : ISupportInitialize
    {
        readonly TextBox mOwner;

        public RepositoryItemTextEdit(TextBox pOwner)
        {
            mOwner = pOwner;
            Appearance = new AppearanceObject(pOwner);
        }

        public AppearanceObject Appearance { get; private set; }

        public bool UseSystemPasswordChar
        {
            get { return mOwner.UseSystemPasswordChar; }
            set { mOwner.UseSystemPasswordChar = value; }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraTab
{
    public class XtraTabPage : TabPage
    {
    }

    public class XtraTabControl : TabControl, ISupportInitialize
    {
        DefaultBoolean mShowTabHeader = DefaultBoolean.Default;

        public XtraTabPage SelectedTabPage
        {
            get { return (XtraTabPage)SelectedTab; }
            set { SelectedTab = value; }
        }

        /// <summary>False hides the tab headers: the pages are then switched by code alone.</summary>
        public DefaultBoolean ShowTabHeader
        {
            get { return mShowTabHeader; }
            set
            {
                mShowTabHeader = value;
                // Only False has an effect. Setting True or Default afterwards leaves the flat
                // one-pixel headers in place, whereas in DevExpress the headers show again.
                if (value == DefaultBoolean.False)
                {
                    Appearance = TabAppearance.FlatButtons;
                    ItemSize = new Size(0, 1);
                    SizeMode = TabSizeMode.Fixed;
                }
            }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
