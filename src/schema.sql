-- The database of the 分货规则 module. Unquoted table names (folded to lower case), quoted mixed-case column names.
CREATE TABLE customer ("Customer_ID" varchar(20) PRIMARY KEY, "Abbrev" varchar(50) NOT NULL DEFAULT '');
CREATE TABLE dictbrand ("Brand" varchar(50) PRIMARY KEY);
CREATE TABLE dictcategory ("Category" varchar(50) PRIMARY KEY);
-- One row per size of a size class; FieldName is the rule column (S1..Sn) that holds that size's quantity.
CREATE TABLE dictsize ("Size_Class" varchar(50), "Size" varchar(20), "FieldName" varchar(10) NOT NULL, PRIMARY KEY ("Size_Class", "Size"));
CREATE TABLE sortingbypartrulesdetail (
  "Customer_ID" varchar(20) NOT NULL, "Brand" varchar(50) NOT NULL DEFAULT '', "Category" varchar(50) NOT NULL DEFAULT '',
  "Size_Class" varchar(50) NOT NULL DEFAULT '',
  "S1" int NOT NULL DEFAULT 0, "S2" int NOT NULL DEFAULT 0, "S3" int NOT NULL DEFAULT 0, "S4" int NOT NULL DEFAULT 0,
  "S5" int NOT NULL DEFAULT 0, "S6" int NOT NULL DEFAULT 0, "S7" int NOT NULL DEFAULT 0, "S8" int NOT NULL DEFAULT 0,
  "S9" int NOT NULL DEFAULT 0, "S10" int NOT NULL DEFAULT 0,
  "Modifier" varchar(20), "ModifyTime" timestamp);
CREATE TABLE operatelog (
  "ID" serial PRIMARY KEY, "UserID" varchar(20), "OperateTime" timestamp NOT NULL, "Type" int, "FileName" varchar(100),
  "ModuleName" varchar(50), "Operation" varchar(50), "Param1" varchar(200), "Param2" varchar(200));
-- Right: Modify (编辑 保存 取消), AddNew (导入), Export (导出).
CREATE TABLE userright ("UserID" varchar(20), "Module" varchar(50), "Right" varchar(20), PRIMARY KEY ("UserID", "Module", "Right"));
CREATE TABLE sysparameter ("Name" varchar(50) PRIMARY KEY, "Value" varchar(200));
-- The number of size columns S1..Sn of sortingbypartrulesdetail.
INSERT INTO sysparameter VALUES ('MaxSizeCount', '10');
