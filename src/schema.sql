-- TimeCard's tables in PostgreSQL, with the columns the program uses.
CREATE TABLE "CompanyInfo" (
    "CompanyCode" bigint PRIMARY KEY,
    "AllowMultiPO" boolean,
    "AllowMultiVendor" boolean,
    "MaintenanceThrough" timestamp,
    "EnableSalesOrders" boolean,
    "EnableEstimates" boolean,
    "EnableServiceOrders" boolean,
    "EnableTransfers" boolean,
    "WebOrderAllowed" boolean,
    "StartDayOfWeek" text,
    "PingIpAddress" text,
    "AllowRtLoyalty" boolean,
    "EnableBi" boolean
);

CREATE TABLE "CompanyAddress" (
    "LocationId" text PRIMARY KEY,
    "CompanyCode" bigint,
    "StoreNum" text,
    "ValidationKeyHO" text,
    "ActiveFromDate" timestamp,
    "ActiveToDate" timestamp,
    "AddressId" bigint,
    "AllowHeadOffice" boolean,
    "Inactive" boolean,
    "InvGroupId" bigint,
    "Phone" text,
    "TimesActivated" integer,
    "ClearKey" text,
    "AllowPOS" boolean,
    "AllowPI" boolean,
    "AllowWOM" boolean
);

CREATE TABLE "Addresses" (
    "AddressId" bigserial PRIMARY KEY,
    "Address1" text,
    "Address2" text,
    "City" text,
    "State" text,
    "Zip" text,
    "Country" text,
    "CompanyCode" bigint
);

CREATE TABLE "Customer" ("CustomerId" bigserial PRIMARY KEY, "AddressId" bigint);
CREATE TABLE "Vendor" ("VendorId" bigserial PRIMARY KEY, "AddressId" bigint);
CREATE TABLE "InvGroup" ("InvGroupId" bigserial PRIMARY KEY, "AddressId" bigint);
CREATE TABLE "SecurityRights" ("SecurityRightsId" bigserial PRIMARY KEY);
CREATE TABLE "EmployeeAssignStore" ("EmployeeAssignStoreId" bigserial PRIMARY KEY);
CREATE TABLE "DB_Upgrade" ("DB_UpgradeId" bigserial PRIMARY KEY);

CREATE TABLE "Employee" (
    "EmployeeId" bigserial PRIMARY KEY,
    "UserName" text,
    "FullName" text,
    "Password" text,
    "CompanyCode" bigint,
    "LastCheckOut" timestamp,
    "IsClockedIn" boolean
);

CREATE TABLE "TimeClock" (
    "TimeClockId" bigserial PRIMARY KEY,
    "EmployeeId" bigint,
    "CheckIn" timestamp,
    "CheckOut" timestamp,
    "LocationId" text,
    "CompanyCode" bigint
);
