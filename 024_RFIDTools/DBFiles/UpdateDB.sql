-- Brings an existing RFID database (epcis) up to this version: adds missing tables and
-- replaces the views, the function and the procedures.
USE [epcis]
GO
IF OBJECT_ID(N'[dbo].[BAGLINK_DETAILS]', N'U') IS NULL
CREATE TABLE [dbo].[BAGLINK_DETAILS] (
    [GUID] varchar(50) NOT NULL PRIMARY KEY,
    [AIRPORT] varchar(50) NULL,
    [TAGNUMBER] varchar(50) NULL,
    [INBOUND] varchar(50) NULL,
    [INBOUNDAIRLINE] varchar(50) NULL,
    [INBOUNDFLIGHT] varchar(50) NULL,
    [INBOUNDDATE] datetime NULL,
    [OUTBOUND] varchar(50) NULL,
    [OUTBOUNDAIRLINE] varchar(50) NULL,
    [OUTBOUNDFLIGHT] varchar(50) NULL,
    [OUTBOUNDDATE] datetime NULL,
    [PASSANGER] varchar(100) NULL,
    [WEIGHT] int NULL,
    [STATUS] int NULL,
    [MODIFYDATE] datetime NULL,
    [MODIFYBY] varchar(50) NULL,
    [DETAILS] varchar(1000) NULL
)
GO
IF OBJECT_ID(N'[dbo].[BEETDEVICE]', N'U') IS NULL
CREATE TABLE [dbo].[BEETDEVICE] (
    [GUID] varchar(50) NOT NULL PRIMARY KEY,
    [Location] int NULL,
    [TypeBUM] int NULL,
    [TypeLab] int NULL,
    [TypeTare] int NULL
)
GO
IF OBJECT_ID(N'[dbo].[MOL]', N'U') IS NULL
CREATE TABLE [dbo].[MOL] (
    [GUID] varchar(256) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(256) NULL,
    [TYPE] varchar(50) NULL,
    [CLOCKNUM] varchar(50) NULL,
    [INN] nvarchar(50) NULL,
    [PSWD] varchar(50) NULL,
    [PERMISSION] varchar(30) NULL
)
GO
IF OBJECT_ID(N'[dbo].[DOCUMENT]', N'U') IS NULL
CREATE TABLE [dbo].[DOCUMENT] (
    [GUID] varchar(256) NOT NULL PRIMARY KEY,
    [DOCUMENT_TYPE_CODE] varchar(256) NULL,
    [DOCUMENT_PURPOSE_CODE] varchar(256) NULL,
    [DOCUMENT_TYPE] varchar(256) NULL,
    [DOCUMENT_PURPOSE] varchar(256) NULL,
    [NUMBER] varchar(256) NULL,
    [DATE] datetime NULL,
    [STATUS] int NULL,
    [REFERENCE1] varchar(256) NULL,
    [REFERENCE2] varchar(256) NULL,
    [LOCATION_FROM_GUID] varchar(50) NULL,
    [LOCATION_TO_GUID] varchar(50) NULL,
    [LOCATION_LOAD_GUID] varchar(50) NULL,
    [MODIFYBY] varchar(50) NULL,
    [MODIFYDATE] datetime NULL
)
GO
IF OBJECT_ID(N'[dbo].[SYSINTERFACE]', N'U') IS NULL
CREATE TABLE [dbo].[SYSINTERFACE] (
    [GUID] varchar(256) NOT NULL PRIMARY KEY,
    [INTERFACEOBJECT] varchar(256) NULL,
    [PERIOD] int NULL,
    [LASTCALL] datetime NULL,
    [MESSAGEFORMAT] varchar(256) NULL,
    [FILENAMETEMPLATE] varchar(256) NULL
)
GO
IF OBJECT_ID(N'[dbo].[DOCUMENT_DETAIL]', N'U') IS NULL
CREATE TABLE [dbo].[DOCUMENT_DETAIL] (
    [GUID] varchar(256) NOT NULL PRIMARY KEY,
    [DOCUMENT_GUID] varchar(256) NULL,
    [UNIT_GUID] varchar(256) NULL,
    [LOCATION] varchar(256) NULL,
    [NEWLOCATION] varchar(256) NULL,
    [PRODUCT_GUID] varchar(256) NULL,
    [PRODUCT_DESC_GUID] varchar(256) NULL,
    [DESCRIPTION] varchar(256) NULL,
    [OWNER_GUID] varchar(256) NULL,
    [NEWOWNER_GUID] varchar(256) NULL,
    [LINE_STATUS] int NULL,
    [MODIFYDATE] datetime NULL,
    [REFERENCE1] varchar(256) NULL,
    [REFERENCE2] varchar(256) NULL,
    [SEQUENCE_NUMBER] varchar(50) NULL
)
GO
IF OBJECT_ID(N'[dbo].[DOCUMENT_PRODUCT]', N'U') IS NULL
CREATE TABLE [dbo].[DOCUMENT_PRODUCT] (
    [GUID] varchar(256) NOT NULL PRIMARY KEY,
    [DOCUMENT_GUID] varchar(256) NULL,
    [PRODUCT_GUID] varchar(256) NULL,
    [PRODUCT_DESC_GUID] varchar(256) NULL,
    [DESCRIPTION] varchar(256) NULL,
    [LOCATION] varchar(256) NULL,
    [NEWLOCATION] varchar(256) NULL,
    [QUANTITY] int NULL,
    [OWNER_GUID] varchar(256) NULL,
    [NEWOWNER_GUID] varchar(256) NULL,
    [FACT] int NULL,
    [STATUS] int NULL,
    [REFERENCE1] varchar(256) NULL,
    [REFERENCE2] varchar(256) NULL
)
GO
IF OBJECT_ID(N'[dbo].[LOCATION_TREE]', N'U') IS NULL
CREATE TABLE [dbo].[LOCATION_TREE] (
    [GUID] varchar(256) NOT NULL PRIMARY KEY,
    [ID] int NULL,
    [name] nvarchar(256) NULL,
    [PARENT_GUID] varchar(256) NULL,
    [rfid] varchar(256) NULL,
    [barcode] varchar(256) NULL,
    [ATTR1] varchar(256) NULL,
    [ATTR2] varchar(256) NULL,
    [IPADDRESS] varchar(256) NULL,
    [CHANNEL_NUM] int NULL,
    [LBX] int NULL,
    [LBY] int NULL,
    [RTX] int NULL,
    [RTY] int NULL
)
GO
IF OBJECT_ID(N'[dbo].[OBSERVATION]', N'U') IS NULL
CREATE TABLE [dbo].[OBSERVATION] (
    [GUID] varchar(256) NOT NULL PRIMARY KEY,
    [ID] int NULL,
    [unit_epc] varchar(256) NULL,
    [sensor_id] varchar(256) NULL,
    [event_type] varchar(256) NULL,
    [direction] varchar(256) NULL,
    [time] datetime NULL,
    [actual_dir] varchar(50) NULL,
    [access] varchar(50) NULL
)
GO
IF OBJECT_ID(N'[dbo].[PASSCARD]', N'U') IS NULL
CREATE TABLE [dbo].[PASSCARD] (
    [GUID] varchar(256) NOT NULL PRIMARY KEY,
    [BASE_GUID] varchar(256) NULL,
    [RFID] varchar(256) NULL,
    [BARCODE] varchar(256) NULL,
    [NUMBER] varchar(256) NULL,
    [DESCRIPTION] varchar(256) NULL,
    [OWNER_GUID] varchar(256) NULL,
    [USEFROM] datetime NULL,
    [USETO] datetime NULL,
    [LOCATION] varchar(256) NULL,
    [LASTACTION] varchar(256) NULL,
    [LASTACTIONTIME] datetime NULL
)
GO
IF OBJECT_ID(N'[dbo].[PERMISSION]', N'U') IS NULL
CREATE TABLE [dbo].[PERMISSION] (
    [GUID] varchar(256) NOT NULL PRIMARY KEY,
    [NAME] varchar(256) NULL,
    [DESCRIPTION] varchar(256) NULL,
    [OBJECT_CODE] varchar(256) NULL
)
GO
IF OBJECT_ID(N'[dbo].[PERMISSION_LINK]', N'U') IS NULL
CREATE TABLE [dbo].[PERMISSION_LINK] (
    [GUID] varchar(256) NOT NULL PRIMARY KEY,
    [PERMISSION_GUID] varchar(256) NULL,
    [OBJECT_TYPE] varchar(256) NULL,
    [OBJECT_GUID] varchar(256) NULL,
    [VALID_FROM] datetime NULL,
    [VALID_TO] datetime NULL
)
GO
IF OBJECT_ID(N'[dbo].[PRODUCT_TREE]', N'U') IS NULL
CREATE TABLE [dbo].[PRODUCT_TREE] (
    [GUID] varchar(256) NOT NULL PRIMARY KEY,
    [GTIN] varchar(256) NULL,
    [ARTICLE] varchar(256) NULL,
    [NAME] nvarchar(256) NULL,
    [MANUFACTURER_ID] varchar(256) NULL,
    [parent_guid] varchar(256) NULL,
    [PART_NUMBER] varchar(256) NULL,
    [LastSerial] varchar(256) NULL
)
GO
IF OBJECT_ID(N'[dbo].[PRODUCT_DESC]', N'U') IS NULL
CREATE TABLE [dbo].[PRODUCT_DESC] (
    [GUID] varchar(50) NOT NULL PRIMARY KEY,
    [PRODUCT_GUID] varchar(50) NULL,
    [BARCODE] varchar(256) NULL,
    [DESCRIPTION] nvarchar(256) NULL,
    [DETAILS] varchar(max) NULL
)
GO
IF OBJECT_ID(N'[dbo].[REFERENCE]', N'U') IS NULL
CREATE TABLE [dbo].[REFERENCE] (
    [GUID] varchar(256) NOT NULL PRIMARY KEY,
    [category] varchar(256) NULL,
    [code] varchar(256) NULL,
    [value] varchar(256) NULL
)
GO
IF OBJECT_ID(N'[dbo].[SENSOR]', N'U') IS NULL
CREATE TABLE [dbo].[SENSOR] (
    [SensorID] varchar(50) NOT NULL PRIMARY KEY,
    [NAME] varchar(50) NULL,
    [TYPE] varchar(50) NULL,
    [DESCRIPTION] varchar(256) NULL,
    [GLN] varchar(50) NULL,
    [PHISICAL_READER] varchar(80) NULL,
    [LAST_TAG] varchar(50) NULL,
    [LOCATION] varchar(50) NULL,
    [ALERT_CHANNEL] varchar(50) NULL
)
GO
IF OBJECT_ID(N'[dbo].[SENSORCONTROL]', N'U') IS NULL
CREATE TABLE [dbo].[SENSORCONTROL] (
    [GUID] varchar(256) NOT NULL PRIMARY KEY,
    [SENSOR_GUID] varchar(256) NULL,
    [LOCATION_GUID] varchar(256) NULL
)
GO
IF OBJECT_ID(N'[dbo].[SENSOREVENTS]', N'U') IS NULL
CREATE TABLE [dbo].[SENSOREVENTS] (
    [GUID] varchar(50) NOT NULL PRIMARY KEY,
    [SENSOR_GUID] varchar(50) NULL,
    [EVENT] varchar(40) NULL,
    [GPO] varchar(40) NULL
)
GO
IF OBJECT_ID(N'[dbo].[TAGDATA]', N'U') IS NULL
CREATE TABLE [dbo].[TAGDATA] (
    [GUID] varchar(50) NOT NULL PRIMARY KEY,
    [EPC] varchar(128) NULL,
    [TID] varchar(128) NULL,
    [RESERVED] varchar(10) NULL,
    [USER] varchar(max) NULL,
    [TYPE] varchar(50) NULL,
    [STATUS] varchar(10) NULL
)
GO
IF OBJECT_ID(N'[dbo].[UNIT]', N'U') IS NULL
CREATE TABLE [dbo].[UNIT] (
    [amortizationcost] decimal(18,2) NULL,
    [balancecost] decimal(18,2) NULL,
    [GUID] varchar(256) NOT NULL PRIMARY KEY,
    [name] nvarchar(256) NULL,
    [description] nvarchar(256) NULL,
    [GTIN] varchar(256) NULL,
    [product] varchar(256) NULL,
    [rfid] varchar(256) NULL,
    [barcode] varchar(256) NULL,
    [status] int NULL,
    [comment] varchar(256) NULL,
    [invnum] varchar(256) NULL,
    [serial] varchar(256) NULL,
    [LOCATION_ID] varchar(256) NULL,
    [counterpart] varchar(256) NULL,
    [ownerguid] varchar(256) NULL,
    [custom_status] varchar(256) NULL,
    [new_location] varchar(256) NULL,
    [gate_status] varchar(256) NULL,
    [permission] varchar(256) NULL,
    [place] varchar(256) NULL,
    [purchasedate] datetime NULL,
    [last_event] datetime NULL,
    [recordtype] varchar(256) NULL,
    [usr_field01] varchar(256) NULL,
    [usr_field02] varchar(256) NULL,
    [usr_field03] varchar(256) NULL,
    [usr_field04] varchar(256) NULL,
    [usr_field05] varchar(256) NULL,
    [MODIFYDATE] datetime NULL,
    [manufacture_date] datetime NULL,
    [expiry_date] datetime NULL,
    [GROUPDETAILS_GUID] varchar(256) NULL
)
GO
IF OBJECT_ID(N'[dbo].[IMAGES]', N'U') IS NULL
CREATE TABLE [dbo].[IMAGES] (
    [GUID] varchar(256) NOT NULL PRIMARY KEY,
    [REF_TYPE] varchar(50) NULL,
    [REF_ID] varchar(256) NULL,
    [IMAGE] varbinary(max) NULL
)
GO
IF OBJECT_ID(N'[dbo].[DOCUMENT_TYPE]', N'U') IS NULL
CREATE TABLE [dbo].[DOCUMENT_TYPE] (
    [GUID] varchar(256) NOT NULL PRIMARY KEY,
    [Name] nvarchar(256) NULL
)
GO
IF OBJECT_ID(N'[dbo].[DOCUMENT_PURPOSE]', N'U') IS NULL
CREATE TABLE [dbo].[DOCUMENT_PURPOSE] (
    [GUID] varchar(256) NOT NULL PRIMARY KEY,
    [Name] nvarchar(256) NULL,
    [Class] varchar(50) NULL,
    [DOCUMENT_TYPE_GUID] varchar(256) NULL
)
GO
IF OBJECT_ID(N'[dbo].[DOCUMENT_PURPOSE_ACTION]', N'U') IS NULL
CREATE TABLE [dbo].[DOCUMENT_PURPOSE_ACTION] (
    [DOCUMENT_PURPOSE_GUID] varchar(256) NOT NULL,
    [DOCUMENT_STATUS] int NOT NULL,
    [DOCUMENT_ACTION_GUID] varchar(50) NOT NULL
)
GO
IF OBJECT_ID(N'[dbo].[DOCUMENT_STATUS]', N'U') IS NULL
CREATE TABLE [dbo].[DOCUMENT_STATUS] (
    [GUID] varchar(256) NOT NULL PRIMARY KEY,
    [DOCUMENT_GUID] varchar(256) NOT NULL,
    [STATUS] varchar(50) NOT NULL,
    [ACTIVE_FROM] datetime NOT NULL
)
GO
IF OBJECT_ID(N'[dbo].[UNIT_LOCATION]', N'U') IS NULL
CREATE TABLE [dbo].[UNIT_LOCATION] (
    [GUID] varchar(256) NOT NULL PRIMARY KEY,
    [UNIT_GUID] varchar(256) NOT NULL,
    [LOCATION_GUID] varchar(256) NULL,
    [LOCATION_TYPE] varchar(50) NULL,
    [ACTIVE_FROM] datetime NULL,
    [ACTIVE_TO] datetime NULL
)
GO
IF OBJECT_ID(N'[dbo].[SYS_SETINGS]', N'U') IS NULL
CREATE TABLE [dbo].[SYS_SETINGS] (
    [PARAM_NAME] varchar(256) NOT NULL PRIMARY KEY,
    [PARAM_VALUE] varchar(max) NULL
)
GO
IF OBJECT_ID(N'[dbo].[OBJECTID]', N'U') IS NULL
CREATE TABLE [dbo].[OBJECTID] (
    [OBJECT_TYPE] varchar(50) NOT NULL PRIMARY KEY,
    [VALUE] int NOT NULL
)
GO
IF OBJECT_ID(N'[dbo].[VO_BAGLINK_DETAILS]', N'V') IS NOT NULL DROP VIEW [dbo].[VO_BAGLINK_DETAILS]
GO
CREATE VIEW [dbo].[VO_BAGLINK_DETAILS]
AS
SELECT
    t.[GUID] AS [GUID],
    t.[AIRPORT] AS [AIRPORT],
    t.[TAGNUMBER] AS [TAGNUMBER],
    t.[INBOUND] AS [INBOUND],
    t.[INBOUNDAIRLINE] AS [INBOUNDAIRLINE],
    t.[INBOUNDFLIGHT] AS [INBOUNDFLIGHT],
    t.[INBOUNDDATE] AS [INBOUNDDATE],
    t.[OUTBOUND] AS [OUTBOUND],
    t.[OUTBOUNDAIRLINE] AS [OUTBOUNDAIRLINE],
    t.[OUTBOUNDFLIGHT] AS [OUTBOUNDFLIGHT],
    t.[OUTBOUNDDATE] AS [OUTBOUNDDATE],
    t.[PASSANGER] AS [PASSANGER],
    t.[WEIGHT] AS [WEIGHT],
    t.[STATUS] AS [STATUS],
    t.[MODIFYDATE] AS [MODIFYDATE],
    t.[MODIFYBY] AS [MODIFYBY],
    t.[DETAILS] AS [DETAILS]
  FROM [dbo].[BAGLINK_DETAILS] t
GO
IF OBJECT_ID(N'[dbo].[VO_BEETDEVICE]', N'V') IS NOT NULL DROP VIEW [dbo].[VO_BEETDEVICE]
GO
CREATE VIEW [dbo].[VO_BEETDEVICE]
AS
SELECT
    t.[GUID] AS [GUID],
    t.[Location] AS [Location],
    t.[TypeBUM] AS [TypeBUM],
    t.[TypeLab] AS [TypeLab],
    t.[TypeTare] AS [TypeTare]
  FROM [dbo].[BEETDEVICE] t
GO
IF OBJECT_ID(N'[dbo].[VO_MOL]', N'V') IS NOT NULL DROP VIEW [dbo].[VO_MOL]
GO
CREATE VIEW [dbo].[VO_MOL]
AS
SELECT
    t.[GUID] AS [GUID],
    t.[NAME] AS [NAME],
    t.[TYPE] AS [TYPE],
    t.[CLOCKNUM] AS [CLOCKNUM],
    (SELECT MAX(i.[IMAGE]) FROM [dbo].[IMAGES] i WHERE i.[REF_TYPE] = 'Counterpart' AND i.[REF_ID] = t.[GUID]) AS [IMAGE],
    t.[INN] AS [INN],
    t.[PSWD] AS [PSWD],
    t.[PERMISSION] AS [PERMISSION]
  FROM [dbo].[MOL] t
GO
IF OBJECT_ID(N'[dbo].[VO_DOCUMENT]', N'V') IS NOT NULL DROP VIEW [dbo].[VO_DOCUMENT]
GO
CREATE VIEW [dbo].[VO_DOCUMENT]
AS
SELECT
    t.[GUID] AS [GUID],
    t.[DOCUMENT_TYPE_CODE] AS [DOCUMENT_TYPE_CODE],
    t.[DOCUMENT_PURPOSE_CODE] AS [DOCUMENT_PURPOSE_CODE],
    t.[DOCUMENT_TYPE] AS [DOCUMENT_TYPE],
    t.[DOCUMENT_PURPOSE] AS [DOCUMENT_PURPOSE],
    (SELECT MAX(p.[Class]) FROM [dbo].[DOCUMENT_PURPOSE] p WHERE p.[Name] = t.[DOCUMENT_PURPOSE]) AS [DOCUMENT_CLASS],
    t.[NUMBER] AS [NUMBER],
    t.[DATE] AS [DATE],
    t.[STATUS] AS [STATUS],
    t.[REFERENCE1] AS [REFERENCE1],
    t.[REFERENCE2] AS [REFERENCE2],
    t.[LOCATION_FROM_GUID] AS [LOCATION_FROM_GUID],
    t.[LOCATION_TO_GUID] AS [LOCATION_TO_GUID],
    t.[LOCATION_LOAD_GUID] AS [LOCATION_LOAD_GUID],
    t.[MODIFYBY] AS [MODIFYBY]
  FROM [dbo].[DOCUMENT] t
GO
IF OBJECT_ID(N'[dbo].[VO_SYSINTERFACE]', N'V') IS NOT NULL DROP VIEW [dbo].[VO_SYSINTERFACE]
GO
CREATE VIEW [dbo].[VO_SYSINTERFACE]
AS
SELECT
    t.[GUID] AS [GUID],
    t.[INTERFACEOBJECT] AS [INTERFACEOBJECT],
    t.[PERIOD] AS [PERIOD],
    t.[LASTCALL] AS [LASTCALL],
    t.[MESSAGEFORMAT] AS [MESSAGEFORMAT],
    t.[FILENAMETEMPLATE] AS [FILENAMETEMPLATE]
  FROM [dbo].[SYSINTERFACE] t
GO
IF OBJECT_ID(N'[dbo].[VO_DOCUMENT_DETAIL]', N'V') IS NOT NULL DROP VIEW [dbo].[VO_DOCUMENT_DETAIL]
GO
CREATE VIEW [dbo].[VO_DOCUMENT_DETAIL]
AS
SELECT
    t.[GUID] AS [DETAIL_GUID],
    t.[DOCUMENT_GUID] AS [GUID],
    t.[UNIT_GUID] AS [UNIT_GUID],
    t.[LOCATION] AS [LOCATION],
    t.[NEWLOCATION] AS [NEWLOCATION],
    ISNULL(t.[PRODUCT_GUID], u.[product]) AS [PRODUCT_GUID],
    ISNULL(t.[PRODUCT_DESC_GUID], u.[GROUPDETAILS_GUID]) AS [PRODUCT_DESC_GUID],
    ISNULL(t.[DESCRIPTION], u.[description]) AS [DESCRIPTION],
    t.[OWNER_GUID] AS [OWNER_GUID],
    t.[NEWOWNER_GUID] AS [NEWOWNER_GUID],
    doc.[DOCUMENT_TYPE_CODE] AS [DOCUMENT_TYPE_CODE],
    doc.[DOCUMENT_PURPOSE_CODE] AS [DOCUMENT_PURPOSE_CODE],
    doc.[DOCUMENT_TYPE] AS [DOCUMENT_TYPE],
    doc.[DOCUMENT_PURPOSE] AS [DOCUMENT_PURPOSE],
    doc.[NUMBER] AS [NUMBER],
    t.[LINE_STATUS] AS [LINE_STATUS],
    t.[MODIFYDATE] AS [MODIFYDATE],
    t.[REFERENCE1] AS [REFERENCE1],
    t.[REFERENCE2] AS [REFERENCE2],
    t.[SEQUENCE_NUMBER] AS [SEQUENCE_NUMBER]
  FROM [dbo].[DOCUMENT_DETAIL] t
  LEFT OUTER JOIN [dbo].[DOCUMENT] doc ON doc.[GUID] = t.[DOCUMENT_GUID]
  LEFT OUTER JOIN [dbo].[UNIT] u ON u.[GUID] = t.[UNIT_GUID]
GO
IF OBJECT_ID(N'[dbo].[VO_DOCUMENT_PRODUCT]', N'V') IS NOT NULL DROP VIEW [dbo].[VO_DOCUMENT_PRODUCT]
GO
CREATE VIEW [dbo].[VO_DOCUMENT_PRODUCT]
AS
SELECT
    t.[GUID] AS [DETAIL_GUID],
    t.[DOCUMENT_GUID] AS [GUID],
    t.[PRODUCT_GUID] AS [PRODUCT_GUID],
    t.[PRODUCT_DESC_GUID] AS [PRODUCT_DESC_GUID],
    t.[DESCRIPTION] AS [DESCRIPTION],
    t.[LOCATION] AS [LOCATION],
    t.[NEWLOCATION] AS [NEWLOCATION],
    t.[QUANTITY] AS [QUANTITY],
    doc.[DOCUMENT_TYPE_CODE] AS [DOCUMENT_TYPE_CODE],
    doc.[DOCUMENT_PURPOSE_CODE] AS [DOCUMENT_PURPOSE_CODE],
    doc.[DOCUMENT_TYPE] AS [DOCUMENT_TYPE],
    doc.[DOCUMENT_PURPOSE] AS [DOCUMENT_PURPOSE],
    doc.[NUMBER] AS [NUMBER],
    t.[OWNER_GUID] AS [OWNER_GUID],
    t.[NEWOWNER_GUID] AS [NEWOWNER_GUID],
    t.[FACT] AS [FACT],
    t.[STATUS] AS [STATUS],
    t.[REFERENCE1] AS [REFERENCE1],
    t.[REFERENCE2] AS [REFERENCE2]
  FROM [dbo].[DOCUMENT_PRODUCT] t
  LEFT OUTER JOIN [dbo].[DOCUMENT] doc ON doc.[GUID] = t.[DOCUMENT_GUID]
GO
IF OBJECT_ID(N'[dbo].[VO_LOCATION_TREE]', N'V') IS NOT NULL DROP VIEW [dbo].[VO_LOCATION_TREE]
GO
CREATE VIEW [dbo].[VO_LOCATION_TREE]
AS
SELECT
    t.[GUID] AS [GUID],
    t.[ID] AS [ID],
    t.[name] AS [name],
    t.[PARENT_GUID] AS [PARENT_GUID],
    t.[rfid] AS [rfid],
    t.[barcode] AS [barcode],
    (SELECT COUNT(*) FROM [dbo].[LOCATION_TREE] c WHERE c.[PARENT_GUID] = t.[GUID]) AS [HasChildren],
    t.[ATTR1] AS [ATTR1],
    t.[ATTR2] AS [ATTR2],
    t.[IPADDRESS] AS [IPADDRESS],
    t.[CHANNEL_NUM] AS [CHANNEL_NUM],
    t.[LBX] AS [LBX],
    t.[LBY] AS [LBY],
    t.[RTX] AS [RTX],
    t.[RTY] AS [RTY]
  FROM [dbo].[LOCATION_TREE] t
GO
IF OBJECT_ID(N'[dbo].[VO_OBSERVATION]', N'V') IS NOT NULL DROP VIEW [dbo].[VO_OBSERVATION]
GO
CREATE VIEW [dbo].[VO_OBSERVATION]
AS
SELECT
    t.[GUID] AS [GUID],
    t.[ID] AS [ID],
    t.[unit_epc] AS [unit_epc],
    t.[sensor_id] AS [sensor_id],
    t.[event_type] AS [event_type],
    t.[direction] AS [direction],
    t.[time] AS [time],
    t.[actual_dir] AS [actual_dir],
    t.[access] AS [access]
  FROM [dbo].[OBSERVATION] t
GO
IF OBJECT_ID(N'[dbo].[VO_PASSCARD]', N'V') IS NOT NULL DROP VIEW [dbo].[VO_PASSCARD]
GO
CREATE VIEW [dbo].[VO_PASSCARD]
AS
SELECT
    t.[GUID] AS [GUID],
    t.[BASE_GUID] AS [BASE_GUID],
    t.[RFID] AS [RFID],
    t.[BARCODE] AS [BARCODE],
    t.[NUMBER] AS [NUMBER],
    t.[DESCRIPTION] AS [DESCRIPTION],
    t.[OWNER_GUID] AS [OWNER_GUID],
    t.[USEFROM] AS [USEFROM],
    t.[USETO] AS [USETO],
    t.[LOCATION] AS [LOCATION],
    t.[LASTACTION] AS [LASTACTION],
    t.[LASTACTIONTIME] AS [LASTACTIONTIME]
  FROM [dbo].[PASSCARD] t
GO
IF OBJECT_ID(N'[dbo].[VO_PERMISSION]', N'V') IS NOT NULL DROP VIEW [dbo].[VO_PERMISSION]
GO
CREATE VIEW [dbo].[VO_PERMISSION]
AS
SELECT
    t.[GUID] AS [GUID],
    t.[NAME] AS [NAME],
    t.[DESCRIPTION] AS [DESCRIPTION],
    t.[OBJECT_CODE] AS [OBJECT_CODE]
  FROM [dbo].[PERMISSION] t
GO
IF OBJECT_ID(N'[dbo].[VO_PERMISSION_LINK]', N'V') IS NOT NULL DROP VIEW [dbo].[VO_PERMISSION_LINK]
GO
CREATE VIEW [dbo].[VO_PERMISSION_LINK]
AS
SELECT
    t.[GUID] AS [GUID],
    t.[PERMISSION_GUID] AS [PERMISSION_GUID],
    t.[OBJECT_TYPE] AS [OBJECT_TYPE],
    t.[OBJECT_GUID] AS [OBJECT_GUID],
    t.[VALID_FROM] AS [VALID_FROM],
    t.[VALID_TO] AS [VALID_TO]
  FROM [dbo].[PERMISSION_LINK] t
GO
IF OBJECT_ID(N'[dbo].[VO_PRODUCT_TREE]', N'V') IS NOT NULL DROP VIEW [dbo].[VO_PRODUCT_TREE]
GO
CREATE VIEW [dbo].[VO_PRODUCT_TREE]
AS
SELECT
    t.[GUID] AS [GUID],
    t.[GTIN] AS [GTIN],
    t.[ARTICLE] AS [ARTICLE],
    t.[NAME] AS [NAME],
    t.[MANUFACTURER_ID] AS [MANUFACTURER_ID],
    t.[parent_guid] AS [parent_guid],
    t.[PART_NUMBER] AS [PART_NUMBER],
    t.[LastSerial] AS [LastSerial],
    (SELECT MAX(i.[IMAGE]) FROM [dbo].[IMAGES] i WHERE i.[REF_TYPE] = 'Product' AND i.[REF_ID] = t.[GUID]) AS [Image],
    (SELECT COUNT(*) FROM [dbo].[PRODUCT_TREE] c WHERE c.[parent_guid] = t.[GUID]) AS [HasChildren]
  FROM [dbo].[PRODUCT_TREE] t
GO
IF OBJECT_ID(N'[dbo].[VO_PRODUCT]', N'V') IS NOT NULL DROP VIEW [dbo].[VO_PRODUCT]
GO
CREATE VIEW [dbo].[VO_PRODUCT]
AS
SELECT t.[GUID] AS [GUID], t.[GTIN] AS [GTIN], t.[ARTICLE] AS [ARTICLE], t.[NAME] AS [NAME], t.[parent_guid] AS [parent_guid]
  FROM [dbo].[PRODUCT_TREE] t
GO
IF OBJECT_ID(N'[dbo].[VO_PRODUCT_DESC]', N'V') IS NOT NULL DROP VIEW [dbo].[VO_PRODUCT_DESC]
GO
CREATE VIEW [dbo].[VO_PRODUCT_DESC]
AS
SELECT
    t.[GUID] AS [GUID],
    t.[PRODUCT_GUID] AS [PRODUCT_GUID],
    t.[BARCODE] AS [BARCODE],
    t.[DESCRIPTION] AS [DESCRIPTION],
    t.[DETAILS] AS [DETAILS]
  FROM [dbo].[PRODUCT_DESC] t
GO
IF OBJECT_ID(N'[dbo].[VO_REFERENCE]', N'V') IS NOT NULL DROP VIEW [dbo].[VO_REFERENCE]
GO
CREATE VIEW [dbo].[VO_REFERENCE]
AS
SELECT
    t.[GUID] AS [GUID],
    t.[category] AS [category],
    t.[code] AS [code],
    t.[value] AS [value]
  FROM [dbo].[REFERENCE] t
GO
IF OBJECT_ID(N'[dbo].[VO_SENSOR]', N'V') IS NOT NULL DROP VIEW [dbo].[VO_SENSOR]
GO
CREATE VIEW [dbo].[VO_SENSOR]
AS
SELECT
    t.[SensorID] AS [SensorID],
    t.[NAME] AS [NAME],
    t.[TYPE] AS [TYPE],
    t.[DESCRIPTION] AS [DESCRIPTION],
    t.[GLN] AS [GLN],
    t.[PHISICAL_READER] AS [PHISICAL_READER],
    t.[LAST_TAG] AS [LAST_TAG],
    t.[LOCATION] AS [LOCATION],
    t.[ALERT_CHANNEL] AS [ALERT_CHANNEL]
  FROM [dbo].[SENSOR] t
GO
IF OBJECT_ID(N'[dbo].[VO_SENSORCONTROL]', N'V') IS NOT NULL DROP VIEW [dbo].[VO_SENSORCONTROL]
GO
CREATE VIEW [dbo].[VO_SENSORCONTROL]
AS
SELECT
    t.[GUID] AS [GUID],
    t.[SENSOR_GUID] AS [SENSOR_GUID],
    t.[LOCATION_GUID] AS [LOCATION_GUID]
  FROM [dbo].[SENSORCONTROL] t
GO
IF OBJECT_ID(N'[dbo].[VO_SENSOREVENTS]', N'V') IS NOT NULL DROP VIEW [dbo].[VO_SENSOREVENTS]
GO
CREATE VIEW [dbo].[VO_SENSOREVENTS]
AS
SELECT
    t.[GUID] AS [GUID],
    t.[SENSOR_GUID] AS [SENSOR_GUID],
    t.[EVENT] AS [EVENT],
    t.[GPO] AS [GPO]
  FROM [dbo].[SENSOREVENTS] t
GO
IF OBJECT_ID(N'[dbo].[VO_TAGDATA]', N'V') IS NOT NULL DROP VIEW [dbo].[VO_TAGDATA]
GO
CREATE VIEW [dbo].[VO_TAGDATA]
AS
SELECT
    t.[GUID] AS [GUID],
    t.[EPC] AS [EPC],
    t.[TID] AS [TID],
    t.[RESERVED] AS [RESERVED],
    t.[USER] AS [USER],
    t.[TYPE] AS [TYPE],
    t.[STATUS] AS [STATUS]
  FROM [dbo].[TAGDATA] t
GO
IF OBJECT_ID(N'[dbo].[VO_UNIT]', N'V') IS NOT NULL DROP VIEW [dbo].[VO_UNIT]
GO
CREATE VIEW [dbo].[VO_UNIT]
AS
SELECT
    t.[amortizationcost] AS [amortizationcost],
    t.[balancecost] AS [balancecost],
    t.[GUID] AS [GUID],
    t.[name] AS [name],
    t.[description] AS [description],
    t.[GTIN] AS [GTIN],
    t.[product] AS [product],
    t.[rfid] AS [rfid],
    t.[barcode] AS [barcode],
    t.[status] AS [status],
    t.[comment] AS [comment],
    t.[invnum] AS [invnum],
    t.[serial] AS [serial],
    t.[LOCATION_ID] AS [location],
    t.[counterpart] AS [counterpart],
    t.[ownerguid] AS [ownerguid],
    t.[custom_status] AS [custom_status],
    t.[new_location] AS [new_location],
    t.[gate_status] AS [gate_status],
    t.[permission] AS [permission],
    t.[place] AS [place],
    t.[purchasedate] AS [purchasedate],
    t.[last_event] AS [last_event],
    t.[recordtype] AS [recordtype],
    (SELECT MAX(i.[IMAGE]) FROM [dbo].[IMAGES] i WHERE i.[REF_TYPE] = 'Unit' AND i.[REF_ID] = t.[GUID]) AS [IMAGE],
    t.[usr_field01] AS [usr_field01],
    t.[usr_field02] AS [usr_field02],
    t.[usr_field03] AS [usr_field03],
    t.[usr_field04] AS [usr_field04],
    t.[usr_field05] AS [usr_field05],
    t.[MODIFYDATE] AS [date],
    t.[manufacture_date] AS [manufacture_date],
    t.[expiry_date] AS [expiry_date]
  FROM [dbo].[UNIT] t
GO
IF OBJECT_ID(N'[dbo].[GET_OBJECTID]', N'IF') IS NOT NULL DROP FUNCTION [dbo].[GET_OBJECTID]
GO
CREATE FUNCTION [dbo].[GET_OBJECTID] (@OBJTYPE varchar(50))
RETURNS TABLE
AS
RETURN (SELECT ISNULL(MAX([VALUE]), 0) AS [ID] FROM [dbo].[OBJECTID] WHERE [OBJECT_TYPE] = @OBJTYPE)
GO
IF OBJECT_ID(N'[dbo].[SET_OBJECTID]', N'P') IS NOT NULL DROP PROCEDURE [dbo].[SET_OBJECTID]
GO
CREATE PROCEDURE [dbo].[SET_OBJECTID]
    @OBJECT_TYPE varchar(50),
    @VALUE int
AS
BEGIN
    SET NOCOUNT ON;
    IF EXISTS (SELECT 1 FROM [dbo].[OBJECTID] WHERE [OBJECT_TYPE] = @OBJECT_TYPE)
        UPDATE [dbo].[OBJECTID] SET [VALUE] = @VALUE WHERE [OBJECT_TYPE] = @OBJECT_TYPE;
    ELSE
        INSERT INTO [dbo].[OBJECTID] ([OBJECT_TYPE], [VALUE]) VALUES (@OBJECT_TYPE, @VALUE);
END
GO
IF OBJECT_ID(N'[dbo].[SET_SYS_SETINGS]', N'P') IS NOT NULL DROP PROCEDURE [dbo].[SET_SYS_SETINGS]
GO
CREATE PROCEDURE [dbo].[SET_SYS_SETINGS]
    @paramname varchar(256),
    @paramvalue varchar(max)
AS
BEGIN
    SET NOCOUNT ON;
    IF EXISTS (SELECT 1 FROM [dbo].[SYS_SETINGS] WHERE [PARAM_NAME] = @paramname)
        UPDATE [dbo].[SYS_SETINGS] SET [PARAM_VALUE] = @paramvalue WHERE [PARAM_NAME] = @paramname;
    ELSE
        INSERT INTO [dbo].[SYS_SETINGS] ([PARAM_NAME], [PARAM_VALUE]) VALUES (@paramname, @paramvalue);
END
GO
IF OBJECT_ID(N'[dbo].[SET_LOCATION]', N'P') IS NOT NULL DROP PROCEDURE [dbo].[SET_LOCATION]
GO
-- Units of the document's lines that were not reported missing (line status 2) move to the
-- document's destination; a loading place given on the document is recorded as well.
CREATE PROCEDURE [dbo].[SET_LOCATION]
    @DocGuid varchar(256)
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @TO varchar(256), @LOAD varchar(256);
    SELECT @TO = [LOCATION_TO_GUID], @LOAD = [LOCATION_LOAD_GUID] FROM [dbo].[DOCUMENT] WHERE [GUID] = @DocGuid;
    IF @TO IS NOT NULL
    BEGIN
        UPDATE [dbo].[UNIT] SET [LOCATION_ID] = @TO, [MODIFYDATE] = GETDATE()
         WHERE [GUID] IN (SELECT [UNIT_GUID] FROM [dbo].[DOCUMENT_DETAIL] WHERE [DOCUMENT_GUID] = @DocGuid AND ISNULL([LINE_STATUS], 0) <> 2);
        INSERT INTO [dbo].[UNIT_LOCATION] ([GUID], [UNIT_GUID], [LOCATION_GUID], [LOCATION_TYPE], [ACTIVE_FROM], [ACTIVE_TO])
        SELECT CONVERT(varchar(256), NEWID()), [UNIT_GUID], @TO, 'STORAGE', GETDATE(), '9999-12-31'
          FROM [dbo].[DOCUMENT_DETAIL] WHERE [DOCUMENT_GUID] = @DocGuid AND [UNIT_GUID] IS NOT NULL AND ISNULL([LINE_STATUS], 0) <> 2;
    END
    IF @LOAD IS NOT NULL
        INSERT INTO [dbo].[UNIT_LOCATION] ([GUID], [UNIT_GUID], [LOCATION_GUID], [LOCATION_TYPE], [ACTIVE_FROM], [ACTIVE_TO])
        SELECT CONVERT(varchar(256), NEWID()), [UNIT_GUID], @LOAD, 'LOADING_PLASE', GETDATE(), '9999-12-31'
          FROM [dbo].[DOCUMENT_DETAIL] WHERE [DOCUMENT_GUID] = @DocGuid AND [UNIT_GUID] IS NOT NULL;
END
GO
IF OBJECT_ID(N'[dbo].[CHANGE_LOCATION]', N'P') IS NOT NULL DROP PROCEDURE [dbo].[CHANGE_LOCATION]
GO
-- Units of lines reported as new locations take that location.
CREATE PROCEDURE [dbo].[CHANGE_LOCATION]
    @DocGuid varchar(256)
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE [dbo].[UNIT]
       SET [LOCATION_ID] = (SELECT MAX(d.[NEWLOCATION]) FROM [dbo].[DOCUMENT_DETAIL] d WHERE d.[DOCUMENT_GUID] = @DocGuid AND d.[UNIT_GUID] = [UNIT].[GUID]),
           [MODIFYDATE] = GETDATE()
     WHERE [GUID] IN (SELECT [UNIT_GUID] FROM [dbo].[DOCUMENT_DETAIL] WHERE [DOCUMENT_GUID] = @DocGuid AND [NEWLOCATION] IS NOT NULL);
END
GO
IF OBJECT_ID(N'[dbo].[SET_STATUS_NF]', N'P') IS NOT NULL DROP PROCEDURE [dbo].[SET_STATUS_NF]
GO
-- Units of lines reported missing (line status 2) get unit status 2 (not found).
CREATE PROCEDURE [dbo].[SET_STATUS_NF]
    @DocGuid varchar(256)
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE [dbo].[UNIT] SET [status] = 2, [MODIFYDATE] = GETDATE()
     WHERE [GUID] IN (SELECT [UNIT_GUID] FROM [dbo].[DOCUMENT_DETAIL] WHERE [DOCUMENT_GUID] = @DocGuid AND [LINE_STATUS] = 2);
END
GO
IF OBJECT_ID(N'[dbo].[SET_STATUS_REMOVED]', N'P') IS NOT NULL DROP PROCEDURE [dbo].[SET_STATUS_REMOVED]
GO
-- Units written off by the document get unit status 5 (no longer registered).
CREATE PROCEDURE [dbo].[SET_STATUS_REMOVED]
    @DocGuid varchar(256)
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE [dbo].[UNIT] SET [status] = 5, [MODIFYDATE] = GETDATE()
     WHERE [GUID] IN (SELECT [UNIT_GUID] FROM [dbo].[DOCUMENT_DETAIL] WHERE [DOCUMENT_GUID] = @DocGuid AND ISNULL([LINE_STATUS], 0) <> 2);
END
GO
IF OBJECT_ID(N'[dbo].[CHECK_DOCPRODUCT_QUAN]', N'P') IS NOT NULL DROP PROCEDURE [dbo].[CHECK_DOCPRODUCT_QUAN]
GO
-- Fact quantities of the document's products: the units of found lines (1, 3, 6) per product.
CREATE PROCEDURE [dbo].[CHECK_DOCPRODUCT_QUAN]
    @DocGUID varchar(256)
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE [dbo].[DOCUMENT_PRODUCT]
       SET [FACT] = (SELECT COUNT(*) FROM [dbo].[VO_DOCUMENT_DETAIL] d
                      WHERE d.[GUID] = [DOCUMENT_PRODUCT].[DOCUMENT_GUID]
                        AND d.[PRODUCT_GUID] = [DOCUMENT_PRODUCT].[PRODUCT_GUID]
                        AND ISNULL(d.[PRODUCT_DESC_GUID], '') = ISNULL([DOCUMENT_PRODUCT].[PRODUCT_DESC_GUID], '')
                        AND d.[LINE_STATUS] IN (1, 3, 6))
     WHERE [DOCUMENT_GUID] = @DocGUID;
END
GO
IF OBJECT_ID(N'[dbo].[CHECK_DOCUMENT]', N'P') IS NOT NULL DROP PROCEDURE [dbo].[CHECK_DOCUMENT]
GO
-- Runs the actions that the document's purpose names for its current status, then recounts facts.
CREATE PROCEDURE [dbo].[CHECK_DOCUMENT]
    @DocGuid varchar(256)
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @STATUS int, @PURPOSE nvarchar(256);
    SELECT @STATUS = [STATUS], @PURPOSE = [DOCUMENT_PURPOSE] FROM [dbo].[DOCUMENT] WHERE [GUID] = @DocGuid;
    IF EXISTS (SELECT 1 FROM [dbo].[DOCUMENT_PURPOSE_ACTION] a INNER JOIN [dbo].[DOCUMENT_PURPOSE] p ON p.[GUID] = a.[DOCUMENT_PURPOSE_GUID]
                WHERE p.[Name] = @PURPOSE AND a.[DOCUMENT_STATUS] = @STATUS AND a.[DOCUMENT_ACTION_GUID] = 'SET_LOCATION')
        EXEC [dbo].[SET_LOCATION] @DocGuid = @DocGuid;
    IF EXISTS (SELECT 1 FROM [dbo].[DOCUMENT_PURPOSE_ACTION] a INNER JOIN [dbo].[DOCUMENT_PURPOSE] p ON p.[GUID] = a.[DOCUMENT_PURPOSE_GUID]
                WHERE p.[Name] = @PURPOSE AND a.[DOCUMENT_STATUS] = @STATUS AND a.[DOCUMENT_ACTION_GUID] = 'CHANGE_LOCATION')
        EXEC [dbo].[CHANGE_LOCATION] @DocGuid = @DocGuid;
    IF EXISTS (SELECT 1 FROM [dbo].[DOCUMENT_PURPOSE_ACTION] a INNER JOIN [dbo].[DOCUMENT_PURPOSE] p ON p.[GUID] = a.[DOCUMENT_PURPOSE_GUID]
                WHERE p.[Name] = @PURPOSE AND a.[DOCUMENT_STATUS] = @STATUS AND a.[DOCUMENT_ACTION_GUID] = 'SET_STATUS_NF')
        EXEC [dbo].[SET_STATUS_NF] @DocGuid = @DocGuid;
    IF EXISTS (SELECT 1 FROM [dbo].[DOCUMENT_PURPOSE_ACTION] a INNER JOIN [dbo].[DOCUMENT_PURPOSE] p ON p.[GUID] = a.[DOCUMENT_PURPOSE_GUID]
                WHERE p.[Name] = @PURPOSE AND a.[DOCUMENT_STATUS] = @STATUS AND a.[DOCUMENT_ACTION_GUID] = 'SET_STATUS_REMOVED')
        EXEC [dbo].[SET_STATUS_REMOVED] @DocGuid = @DocGuid;
    EXEC [dbo].[CHECK_DOCPRODUCT_QUAN] @DocGUID = @DocGuid;
END
GO
IF OBJECT_ID(N'[dbo].[MOD_BAGLINK_DETAILS]', N'P') IS NOT NULL DROP PROCEDURE [dbo].[MOD_BAGLINK_DETAILS]
GO
CREATE PROCEDURE [dbo].[MOD_BAGLINK_DETAILS]
    @GUID varchar(50) = NULL,
    @AIRPORT varchar(50) = NULL,
    @TAGNUMBER varchar(50) = NULL,
    @INBOUND varchar(50) = NULL,
    @INBOUNDAIRLINE varchar(50) = NULL,
    @INBOUNDFLIGHT varchar(50) = NULL,
    @INBOUNDDATE datetime = NULL,
    @OUTBOUND varchar(50) = NULL,
    @OUTBOUNDAIRLINE varchar(50) = NULL,
    @OUTBOUNDFLIGHT varchar(50) = NULL,
    @OUTBOUNDDATE datetime = NULL,
    @PASSANGER varchar(100) = NULL,
    @WEIGHT int = NULL,
    @STATUS int = NULL,
    @MODIFYDATE datetime = NULL,
    @MODIFYBY varchar(50) = NULL,
    @DETAILS varchar(1000) = NULL,
    @PROCESSED_GUID varchar(256) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    IF @GUID IS NULL SET @GUID = CONVERT(varchar(256), NEWID());
    IF EXISTS (SELECT 1 FROM [dbo].[BAGLINK_DETAILS] WHERE [GUID] = @GUID)
        UPDATE [dbo].[BAGLINK_DETAILS] SET [AIRPORT] = ISNULL(@AIRPORT, [AIRPORT]),
               [TAGNUMBER] = ISNULL(@TAGNUMBER, [TAGNUMBER]),
               [INBOUND] = ISNULL(@INBOUND, [INBOUND]),
               [INBOUNDAIRLINE] = ISNULL(@INBOUNDAIRLINE, [INBOUNDAIRLINE]),
               [INBOUNDFLIGHT] = ISNULL(@INBOUNDFLIGHT, [INBOUNDFLIGHT]),
               [INBOUNDDATE] = ISNULL(@INBOUNDDATE, [INBOUNDDATE]),
               [OUTBOUND] = ISNULL(@OUTBOUND, [OUTBOUND]),
               [OUTBOUNDAIRLINE] = ISNULL(@OUTBOUNDAIRLINE, [OUTBOUNDAIRLINE]),
               [OUTBOUNDFLIGHT] = ISNULL(@OUTBOUNDFLIGHT, [OUTBOUNDFLIGHT]),
               [OUTBOUNDDATE] = ISNULL(@OUTBOUNDDATE, [OUTBOUNDDATE]),
               [PASSANGER] = ISNULL(@PASSANGER, [PASSANGER]),
               [WEIGHT] = ISNULL(@WEIGHT, [WEIGHT]),
               [STATUS] = ISNULL(@STATUS, [STATUS]),
               [MODIFYBY] = ISNULL(@MODIFYBY, [MODIFYBY]),
               [DETAILS] = ISNULL(@DETAILS, [DETAILS]),
               [MODIFYDATE] = GETDATE()
         WHERE [GUID] = @GUID;
    ELSE
        INSERT INTO [dbo].[BAGLINK_DETAILS] ([GUID], [AIRPORT], [TAGNUMBER], [INBOUND], [INBOUNDAIRLINE], [INBOUNDFLIGHT], [INBOUNDDATE], [OUTBOUND], [OUTBOUNDAIRLINE], [OUTBOUNDFLIGHT], [OUTBOUNDDATE], [PASSANGER], [WEIGHT], [STATUS], [MODIFYBY], [DETAILS], [MODIFYDATE])
        VALUES (@GUID, @AIRPORT, @TAGNUMBER, @INBOUND, @INBOUNDAIRLINE, @INBOUNDFLIGHT, @INBOUNDDATE, @OUTBOUND, @OUTBOUNDAIRLINE, @OUTBOUNDFLIGHT, @OUTBOUNDDATE, @PASSANGER, @WEIGHT, @STATUS, @MODIFYBY, @DETAILS, GETDATE());
    SET @PROCESSED_GUID = @GUID;
END
GO
IF OBJECT_ID(N'[dbo].[MOD_BEETDEVICE]', N'P') IS NOT NULL DROP PROCEDURE [dbo].[MOD_BEETDEVICE]
GO
CREATE PROCEDURE [dbo].[MOD_BEETDEVICE]
    @GUID varchar(50) = NULL,
    @Location int = NULL,
    @TypeBUM int = NULL,
    @TypeLab int = NULL,
    @TypeTare int = NULL,
    @PROCESSED_GUID varchar(256) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    IF @GUID IS NULL SET @GUID = CONVERT(varchar(256), NEWID());
    IF EXISTS (SELECT 1 FROM [dbo].[BEETDEVICE] WHERE [GUID] = @GUID)
        UPDATE [dbo].[BEETDEVICE] SET [Location] = ISNULL(@Location, [Location]),
               [TypeBUM] = ISNULL(@TypeBUM, [TypeBUM]),
               [TypeLab] = ISNULL(@TypeLab, [TypeLab]),
               [TypeTare] = ISNULL(@TypeTare, [TypeTare])
         WHERE [GUID] = @GUID;
    ELSE
        INSERT INTO [dbo].[BEETDEVICE] ([GUID], [Location], [TypeBUM], [TypeLab], [TypeTare])
        VALUES (@GUID, @Location, @TypeBUM, @TypeLab, @TypeTare);
    SET @PROCESSED_GUID = @GUID;
END
GO
IF OBJECT_ID(N'[dbo].[MOD_MOL]', N'P') IS NOT NULL DROP PROCEDURE [dbo].[MOD_MOL]
GO
CREATE PROCEDURE [dbo].[MOD_MOL]
    @GUID varchar(256) = NULL,
    @NAME nvarchar(256) = NULL,
    @TYPE varchar(50) = NULL,
    @CLOCKNUM varchar(50) = NULL,
    @IMAGE varbinary(max) = NULL,
    @INN nvarchar(50) = NULL,
    @PSWD varchar(50) = NULL,
    @PERMISSION varchar(30) = NULL,
    @PROCESSED_GUID varchar(256) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    IF @GUID IS NULL SET @GUID = CONVERT(varchar(256), NEWID());
    IF EXISTS (SELECT 1 FROM [dbo].[MOL] WHERE [GUID] = @GUID)
        UPDATE [dbo].[MOL] SET [NAME] = ISNULL(@NAME, [NAME]),
               [TYPE] = ISNULL(@TYPE, [TYPE]),
               [CLOCKNUM] = ISNULL(@CLOCKNUM, [CLOCKNUM]),
               [INN] = ISNULL(@INN, [INN]),
               [PSWD] = ISNULL(@PSWD, [PSWD]),
               [PERMISSION] = ISNULL(@PERMISSION, [PERMISSION])
         WHERE [GUID] = @GUID;
    ELSE
        INSERT INTO [dbo].[MOL] ([GUID], [NAME], [TYPE], [CLOCKNUM], [INN], [PSWD], [PERMISSION])
        VALUES (@GUID, @NAME, @TYPE, @CLOCKNUM, @INN, @PSWD, @PERMISSION);
    IF @IMAGE IS NOT NULL
    BEGIN
        DELETE FROM [dbo].[IMAGES] WHERE [REF_TYPE] = 'Counterpart' AND [REF_ID] = @GUID;
        INSERT INTO [dbo].[IMAGES] ([GUID], [REF_TYPE], [REF_ID], [IMAGE]) VALUES (CONVERT(varchar(256), NEWID()), 'Counterpart', @GUID, @IMAGE);
    END
    SET @PROCESSED_GUID = @GUID;
END
GO
IF OBJECT_ID(N'[dbo].[MOD_DOCUMENT]', N'P') IS NOT NULL DROP PROCEDURE [dbo].[MOD_DOCUMENT]
GO
CREATE PROCEDURE [dbo].[MOD_DOCUMENT]
    @GUID varchar(256) = NULL,
    @DOCUMENT_TYPE_CODE varchar(256) = NULL,
    @DOCUMENT_PURPOSE_CODE varchar(256) = NULL,
    @DOCUMENT_TYPE varchar(256) = NULL,
    @DOCUMENT_PURPOSE varchar(256) = NULL,
    @NUMBER varchar(256) = NULL,
    @DATE datetime = NULL,
    @STATUS int = NULL,
    @REFERENCE1 varchar(256) = NULL,
    @REFERENCE2 varchar(256) = NULL,
    @LOCATION_FROM_GUID varchar(50) = NULL,
    @LOCATION_TO_GUID varchar(50) = NULL,
    @LOCATION_LOAD_GUID varchar(50) = NULL,
    @MODIFYBY varchar(50) = NULL,
    @PROCESSED_GUID varchar(256) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    IF @GUID IS NULL SET @GUID = CONVERT(varchar(256), NEWID());
    DECLARE @OLD_STATUS int;
    SELECT @OLD_STATUS = [STATUS] FROM [dbo].[DOCUMENT] WHERE [GUID] = @GUID;
    IF EXISTS (SELECT 1 FROM [dbo].[DOCUMENT] WHERE [GUID] = @GUID)
        UPDATE [dbo].[DOCUMENT] SET [DOCUMENT_TYPE_CODE] = ISNULL(@DOCUMENT_TYPE_CODE, [DOCUMENT_TYPE_CODE]),
               [DOCUMENT_PURPOSE_CODE] = ISNULL(@DOCUMENT_PURPOSE_CODE, [DOCUMENT_PURPOSE_CODE]),
               [DOCUMENT_TYPE] = ISNULL(@DOCUMENT_TYPE, [DOCUMENT_TYPE]),
               [DOCUMENT_PURPOSE] = ISNULL(@DOCUMENT_PURPOSE, [DOCUMENT_PURPOSE]),
               [NUMBER] = ISNULL(@NUMBER, [NUMBER]),
               [DATE] = ISNULL(@DATE, [DATE]),
               [STATUS] = ISNULL(@STATUS, [STATUS]),
               [REFERENCE1] = ISNULL(@REFERENCE1, [REFERENCE1]),
               [REFERENCE2] = ISNULL(@REFERENCE2, [REFERENCE2]),
               [LOCATION_FROM_GUID] = ISNULL(@LOCATION_FROM_GUID, [LOCATION_FROM_GUID]),
               [LOCATION_TO_GUID] = ISNULL(@LOCATION_TO_GUID, [LOCATION_TO_GUID]),
               [LOCATION_LOAD_GUID] = ISNULL(@LOCATION_LOAD_GUID, [LOCATION_LOAD_GUID]),
               [MODIFYBY] = ISNULL(@MODIFYBY, [MODIFYBY]),
               [MODIFYDATE] = GETDATE()
         WHERE [GUID] = @GUID;
    ELSE
        INSERT INTO [dbo].[DOCUMENT] ([GUID], [DOCUMENT_TYPE_CODE], [DOCUMENT_PURPOSE_CODE], [DOCUMENT_TYPE], [DOCUMENT_PURPOSE], [NUMBER], [DATE], [STATUS], [REFERENCE1], [REFERENCE2], [LOCATION_FROM_GUID], [LOCATION_TO_GUID], [LOCATION_LOAD_GUID], [MODIFYBY], [MODIFYDATE])
        VALUES (@GUID, @DOCUMENT_TYPE_CODE, @DOCUMENT_PURPOSE_CODE, @DOCUMENT_TYPE, @DOCUMENT_PURPOSE, @NUMBER, @DATE, @STATUS, @REFERENCE1, @REFERENCE2, @LOCATION_FROM_GUID, @LOCATION_TO_GUID, @LOCATION_LOAD_GUID, @MODIFYBY, GETDATE());
    IF @STATUS IS NOT NULL AND (@OLD_STATUS IS NULL OR @OLD_STATUS <> @STATUS)
        INSERT INTO [dbo].[DOCUMENT_STATUS] ([GUID], [DOCUMENT_GUID], [STATUS], [ACTIVE_FROM])
        VALUES (CONVERT(varchar(256), NEWID()), @GUID,
                CASE @STATUS WHEN 1 THEN 'DRAFT' WHEN 2 THEN 'CLOSED' WHEN 3 THEN 'DRAFT' WHEN 4 THEN 'FILLED' WHEN 5 THEN 'VERIFIED' ELSE 'NEW' END,
                GETDATE());
    SET @PROCESSED_GUID = @GUID;
END
GO
IF OBJECT_ID(N'[dbo].[MOD_SYSINTERFACE]', N'P') IS NOT NULL DROP PROCEDURE [dbo].[MOD_SYSINTERFACE]
GO
CREATE PROCEDURE [dbo].[MOD_SYSINTERFACE]
    @GUID varchar(256) = NULL,
    @INTERFACEOBJECT varchar(256) = NULL,
    @PERIOD int = NULL,
    @LASTCALL datetime = NULL,
    @MESSAGEFORMAT varchar(256) = NULL,
    @FILENAMETEMPLATE varchar(256) = NULL,
    @PROCESSED_GUID varchar(256) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    IF @GUID IS NULL SET @GUID = CONVERT(varchar(256), NEWID());
    IF EXISTS (SELECT 1 FROM [dbo].[SYSINTERFACE] WHERE [GUID] = @GUID)
        UPDATE [dbo].[SYSINTERFACE] SET [INTERFACEOBJECT] = ISNULL(@INTERFACEOBJECT, [INTERFACEOBJECT]),
               [PERIOD] = ISNULL(@PERIOD, [PERIOD]),
               [LASTCALL] = ISNULL(@LASTCALL, [LASTCALL]),
               [MESSAGEFORMAT] = ISNULL(@MESSAGEFORMAT, [MESSAGEFORMAT]),
               [FILENAMETEMPLATE] = ISNULL(@FILENAMETEMPLATE, [FILENAMETEMPLATE])
         WHERE [GUID] = @GUID;
    ELSE
        INSERT INTO [dbo].[SYSINTERFACE] ([GUID], [INTERFACEOBJECT], [PERIOD], [LASTCALL], [MESSAGEFORMAT], [FILENAMETEMPLATE])
        VALUES (@GUID, @INTERFACEOBJECT, @PERIOD, @LASTCALL, @MESSAGEFORMAT, @FILENAMETEMPLATE);
    SET @PROCESSED_GUID = @GUID;
END
GO
IF OBJECT_ID(N'[dbo].[MOD_DOCUMENT_DETAIL]', N'P') IS NOT NULL DROP PROCEDURE [dbo].[MOD_DOCUMENT_DETAIL]
GO
CREATE PROCEDURE [dbo].[MOD_DOCUMENT_DETAIL]
    @DocDetailGUID varchar(256) = NULL,
    @DocGuid varchar(256) = NULL,
    @UnitGUID varchar(256) = NULL,
    @Location varchar(256) = NULL,
    @NewLocation varchar(256) = NULL,
    @ProductGUID varchar(256) = NULL,
    @ProductDescGUID varchar(256) = NULL,
    @Description varchar(256) = NULL,
    @OwnerGUID varchar(256) = NULL,
    @NewOwnerGUID varchar(256) = NULL,
    @Document_Type_Code varchar(256) = NULL,
    @Document_Purpose_Code varchar(256) = NULL,
    @Document_Type varchar(256) = NULL,
    @Document_Purpose varchar(256) = NULL,
    @Document_Number varchar(256) = NULL,
    @Status int = NULL,
    @ModifyDate datetime = NULL,
    @Reference1 varchar(256) = NULL,
    @Reference2 varchar(256) = NULL,
    @SequenceNumber varchar(50) = NULL,
    @PROCESSED_GUID varchar(256) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    IF @DocDetailGUID IS NULL
        SELECT @DocDetailGUID = MAX([GUID]) FROM [dbo].[DOCUMENT_DETAIL] WHERE [DOCUMENT_GUID] = @DocGuid AND [UNIT_GUID] = @UnitGUID;
    IF @DocDetailGUID IS NULL SET @DocDetailGUID = CONVERT(varchar(256), NEWID());
    IF EXISTS (SELECT 1 FROM [dbo].[DOCUMENT_DETAIL] WHERE [GUID] = @DocDetailGUID)
        UPDATE [dbo].[DOCUMENT_DETAIL] SET [DOCUMENT_GUID] = ISNULL(@DocGuid, [DOCUMENT_GUID]),
               [UNIT_GUID] = ISNULL(@UnitGUID, [UNIT_GUID]),
               [LOCATION] = ISNULL(@Location, [LOCATION]),
               [NEWLOCATION] = ISNULL(@NewLocation, [NEWLOCATION]),
               [PRODUCT_GUID] = ISNULL(@ProductGUID, [PRODUCT_GUID]),
               [PRODUCT_DESC_GUID] = ISNULL(@ProductDescGUID, [PRODUCT_DESC_GUID]),
               [DESCRIPTION] = ISNULL(@Description, [DESCRIPTION]),
               [OWNER_GUID] = ISNULL(@OwnerGUID, [OWNER_GUID]),
               [NEWOWNER_GUID] = ISNULL(@NewOwnerGUID, [NEWOWNER_GUID]),
               [LINE_STATUS] = ISNULL(@Status, [LINE_STATUS]),
               [REFERENCE1] = ISNULL(@Reference1, [REFERENCE1]),
               [REFERENCE2] = ISNULL(@Reference2, [REFERENCE2]),
               [SEQUENCE_NUMBER] = ISNULL(@SequenceNumber, [SEQUENCE_NUMBER]),
               [MODIFYDATE] = GETDATE()
         WHERE [GUID] = @DocDetailGUID;
    ELSE
        INSERT INTO [dbo].[DOCUMENT_DETAIL] ([GUID], [DOCUMENT_GUID], [UNIT_GUID], [LOCATION], [NEWLOCATION], [PRODUCT_GUID], [PRODUCT_DESC_GUID], [DESCRIPTION], [OWNER_GUID], [NEWOWNER_GUID], [LINE_STATUS], [REFERENCE1], [REFERENCE2], [SEQUENCE_NUMBER], [MODIFYDATE])
        VALUES (@DocDetailGUID, @DocGuid, @UnitGUID, @Location, @NewLocation, @ProductGUID, @ProductDescGUID, @Description, @OwnerGUID, @NewOwnerGUID, @Status, @Reference1, @Reference2, @SequenceNumber, GETDATE());
    SET @PROCESSED_GUID = @DocDetailGUID;
END
GO
IF OBJECT_ID(N'[dbo].[MOD_DOCUMENT_PRODUCT]', N'P') IS NOT NULL DROP PROCEDURE [dbo].[MOD_DOCUMENT_PRODUCT]
GO
CREATE PROCEDURE [dbo].[MOD_DOCUMENT_PRODUCT]
    @DocProductGUID varchar(256) = NULL,
    @DocGuid varchar(256) = NULL,
    @ProdGUID varchar(256) = NULL,
    @ProdDescGUID varchar(256) = NULL,
    @Description varchar(256) = NULL,
    @Location varchar(256) = NULL,
    @NewLocation varchar(256) = NULL,
    @Document_Type_Code varchar(256) = NULL,
    @Document_Purpose_Code varchar(256) = NULL,
    @Document_Type varchar(256) = NULL,
    @Document_Purpose varchar(256) = NULL,
    @Document_Number varchar(256) = NULL,
    @OwnerGUID varchar(256) = NULL,
    @NewOwnerGUID varchar(256) = NULL,
    @Quantity int = NULL,
    @Status int = NULL,
    @Reference1 varchar(256) = NULL,
    @Reference2 varchar(256) = NULL,
    @PROCESSED_GUID varchar(256) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    IF @DocProductGUID IS NULL
        SELECT @DocProductGUID = MAX([GUID]) FROM [dbo].[DOCUMENT_PRODUCT] WHERE [DOCUMENT_GUID] = @DocGuid AND [PRODUCT_GUID] = @ProdGUID AND ISNULL([PRODUCT_DESC_GUID], '') = ISNULL(@ProdDescGUID, '');
    IF @DocProductGUID IS NULL SET @DocProductGUID = CONVERT(varchar(256), NEWID());
    IF EXISTS (SELECT 1 FROM [dbo].[DOCUMENT_PRODUCT] WHERE [GUID] = @DocProductGUID)
        UPDATE [dbo].[DOCUMENT_PRODUCT] SET [DOCUMENT_GUID] = ISNULL(@DocGuid, [DOCUMENT_GUID]),
               [PRODUCT_GUID] = ISNULL(@ProdGUID, [PRODUCT_GUID]),
               [PRODUCT_DESC_GUID] = ISNULL(@ProdDescGUID, [PRODUCT_DESC_GUID]),
               [DESCRIPTION] = ISNULL(@Description, [DESCRIPTION]),
               [LOCATION] = ISNULL(@Location, [LOCATION]),
               [NEWLOCATION] = ISNULL(@NewLocation, [NEWLOCATION]),
               [OWNER_GUID] = ISNULL(@OwnerGUID, [OWNER_GUID]),
               [NEWOWNER_GUID] = ISNULL(@NewOwnerGUID, [NEWOWNER_GUID]),
               [QUANTITY] = ISNULL(@Quantity, [QUANTITY]),
               [STATUS] = ISNULL(@Status, [STATUS]),
               [REFERENCE1] = ISNULL(@Reference1, [REFERENCE1]),
               [REFERENCE2] = ISNULL(@Reference2, [REFERENCE2])
         WHERE [GUID] = @DocProductGUID;
    ELSE
        INSERT INTO [dbo].[DOCUMENT_PRODUCT] ([GUID], [DOCUMENT_GUID], [PRODUCT_GUID], [PRODUCT_DESC_GUID], [DESCRIPTION], [LOCATION], [NEWLOCATION], [OWNER_GUID], [NEWOWNER_GUID], [QUANTITY], [STATUS], [REFERENCE1], [REFERENCE2])
        VALUES (@DocProductGUID, @DocGuid, @ProdGUID, @ProdDescGUID, @Description, @Location, @NewLocation, @OwnerGUID, @NewOwnerGUID, @Quantity, @Status, @Reference1, @Reference2);
    SET @PROCESSED_GUID = @DocProductGUID;
END
GO
IF OBJECT_ID(N'[dbo].[MOD_LOCATION_TREE]', N'P') IS NOT NULL DROP PROCEDURE [dbo].[MOD_LOCATION_TREE]
GO
CREATE PROCEDURE [dbo].[MOD_LOCATION_TREE]
    @GUID varchar(256) = NULL,
    @ID int = NULL,
    @name nvarchar(256) = NULL,
    @parent_guid varchar(256) = NULL,
    @rfid varchar(256) = NULL,
    @barcode varchar(256) = NULL,
    @IPADDRESS varchar(256) = NULL,
    @CHANNEL_NUM int = NULL,
    @attr1 varchar(256) = NULL,
    @attr2 varchar(256) = NULL,
    @LBX int = NULL,
    @LBY int = NULL,
    @RTX int = NULL,
    @RTY int = NULL,
    @PROCESSED_GUID varchar(256) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    IF @ID IS NULL AND NOT EXISTS (SELECT 1 FROM [dbo].[LOCATION_TREE] WHERE [GUID] = @GUID)
        SELECT @ID = ISNULL(MAX([ID]), 0) + 1 FROM [dbo].[LOCATION_TREE];
    IF @GUID IS NULL SET @GUID = CONVERT(varchar(256), NEWID());
    IF EXISTS (SELECT 1 FROM [dbo].[LOCATION_TREE] WHERE [GUID] = @GUID)
        UPDATE [dbo].[LOCATION_TREE] SET [ID] = ISNULL(@ID, [ID]),
               [name] = ISNULL(@name, [name]),
               [PARENT_GUID] = ISNULL(@parent_guid, [PARENT_GUID]),
               [rfid] = ISNULL(@rfid, [rfid]),
               [barcode] = ISNULL(@barcode, [barcode]),
               [IPADDRESS] = ISNULL(@IPADDRESS, [IPADDRESS]),
               [CHANNEL_NUM] = ISNULL(@CHANNEL_NUM, [CHANNEL_NUM]),
               [ATTR1] = ISNULL(@attr1, [ATTR1]),
               [ATTR2] = ISNULL(@attr2, [ATTR2]),
               [LBX] = ISNULL(@LBX, [LBX]),
               [LBY] = ISNULL(@LBY, [LBY]),
               [RTX] = ISNULL(@RTX, [RTX]),
               [RTY] = ISNULL(@RTY, [RTY])
         WHERE [GUID] = @GUID;
    ELSE
        INSERT INTO [dbo].[LOCATION_TREE] ([GUID], [ID], [name], [PARENT_GUID], [rfid], [barcode], [IPADDRESS], [CHANNEL_NUM], [ATTR1], [ATTR2], [LBX], [LBY], [RTX], [RTY])
        VALUES (@GUID, @ID, @name, @parent_guid, @rfid, @barcode, @IPADDRESS, @CHANNEL_NUM, @attr1, @attr2, @LBX, @LBY, @RTX, @RTY);
    SET @PROCESSED_GUID = @GUID;
END
GO
IF OBJECT_ID(N'[dbo].[MOD_OBSERVATION]', N'P') IS NOT NULL DROP PROCEDURE [dbo].[MOD_OBSERVATION]
GO
CREATE PROCEDURE [dbo].[MOD_OBSERVATION]
    @GUID varchar(256) = NULL,
    @ID int = NULL,
    @TAG varchar(256) = NULL,
    @SENSOR_GUID varchar(256) = NULL,
    @EVENT_TYPE varchar(256) = NULL,
    @DESCRIPTION varchar(256) = NULL,
    @EVENT_TIME datetime = NULL,
    @ACTUAL_DIR varchar(50) = NULL,
    @ACCESS varchar(50) = NULL,
    @PROCESSED_GUID varchar(256) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    IF @ID IS NULL AND NOT EXISTS (SELECT 1 FROM [dbo].[OBSERVATION] WHERE [GUID] = @GUID)
        SELECT @ID = ISNULL(MAX([ID]), 0) + 1 FROM [dbo].[OBSERVATION];
    IF @GUID IS NULL SET @GUID = CONVERT(varchar(256), NEWID());
    IF EXISTS (SELECT 1 FROM [dbo].[OBSERVATION] WHERE [GUID] = @GUID)
        UPDATE [dbo].[OBSERVATION] SET [ID] = ISNULL(@ID, [ID]),
               [unit_epc] = ISNULL(@TAG, [unit_epc]),
               [sensor_id] = ISNULL(@SENSOR_GUID, [sensor_id]),
               [event_type] = ISNULL(@EVENT_TYPE, [event_type]),
               [direction] = ISNULL(@DESCRIPTION, [direction]),
               [time] = ISNULL(@EVENT_TIME, [time]),
               [actual_dir] = ISNULL(@ACTUAL_DIR, [actual_dir]),
               [access] = ISNULL(@ACCESS, [access])
         WHERE [GUID] = @GUID;
    ELSE
        INSERT INTO [dbo].[OBSERVATION] ([GUID], [ID], [unit_epc], [sensor_id], [event_type], [direction], [time], [actual_dir], [access])
        VALUES (@GUID, @ID, @TAG, @SENSOR_GUID, @EVENT_TYPE, @DESCRIPTION, @EVENT_TIME, @ACTUAL_DIR, @ACCESS);
    SET @PROCESSED_GUID = @GUID;
END
GO
IF OBJECT_ID(N'[dbo].[MOD_PASSCARD]', N'P') IS NOT NULL DROP PROCEDURE [dbo].[MOD_PASSCARD]
GO
CREATE PROCEDURE [dbo].[MOD_PASSCARD]
    @GUID varchar(256) = NULL,
    @BASE_GUID varchar(256) = NULL,
    @NUMBER varchar(256) = NULL,
    @RFID varchar(256) = NULL,
    @BARCODE varchar(256) = NULL,
    @DESCRIPTION varchar(256) = NULL,
    @OWNER_GUID varchar(256) = NULL,
    @USEFROM datetime = NULL,
    @USETO datetime = NULL,
    @LASTPLACE varchar(256) = NULL,
    @LASTACTION varchar(256) = NULL,
    @LASTACTIONTIME datetime = NULL,
    @PROCESSED_GUID varchar(256) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    IF @GUID IS NULL SET @GUID = CONVERT(varchar(256), NEWID());
    IF EXISTS (SELECT 1 FROM [dbo].[PASSCARD] WHERE [GUID] = @GUID)
        UPDATE [dbo].[PASSCARD] SET [BASE_GUID] = ISNULL(@BASE_GUID, [BASE_GUID]),
               [NUMBER] = ISNULL(@NUMBER, [NUMBER]),
               [RFID] = ISNULL(@RFID, [RFID]),
               [BARCODE] = ISNULL(@BARCODE, [BARCODE]),
               [DESCRIPTION] = ISNULL(@DESCRIPTION, [DESCRIPTION]),
               [OWNER_GUID] = ISNULL(@OWNER_GUID, [OWNER_GUID]),
               [USEFROM] = ISNULL(@USEFROM, [USEFROM]),
               [USETO] = ISNULL(@USETO, [USETO]),
               [LOCATION] = ISNULL(@LASTPLACE, [LOCATION]),
               [LASTACTION] = ISNULL(@LASTACTION, [LASTACTION]),
               [LASTACTIONTIME] = ISNULL(@LASTACTIONTIME, [LASTACTIONTIME])
         WHERE [GUID] = @GUID;
    ELSE
        INSERT INTO [dbo].[PASSCARD] ([GUID], [BASE_GUID], [NUMBER], [RFID], [BARCODE], [DESCRIPTION], [OWNER_GUID], [USEFROM], [USETO], [LOCATION], [LASTACTION], [LASTACTIONTIME])
        VALUES (@GUID, @BASE_GUID, @NUMBER, @RFID, @BARCODE, @DESCRIPTION, @OWNER_GUID, @USEFROM, @USETO, @LASTPLACE, @LASTACTION, @LASTACTIONTIME);
    SET @PROCESSED_GUID = @GUID;
END
GO
IF OBJECT_ID(N'[dbo].[MOD_PERMISSION]', N'P') IS NOT NULL DROP PROCEDURE [dbo].[MOD_PERMISSION]
GO
CREATE PROCEDURE [dbo].[MOD_PERMISSION]
    @GUID varchar(256) = NULL,
    @NAME varchar(256) = NULL,
    @DESCRIPTION varchar(256) = NULL,
    @OBJECT_CODE varchar(256) = NULL,
    @PROCESSED_GUID varchar(256) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    IF @GUID IS NULL SET @GUID = CONVERT(varchar(256), NEWID());
    IF EXISTS (SELECT 1 FROM [dbo].[PERMISSION] WHERE [GUID] = @GUID)
        UPDATE [dbo].[PERMISSION] SET [NAME] = ISNULL(@NAME, [NAME]),
               [DESCRIPTION] = ISNULL(@DESCRIPTION, [DESCRIPTION]),
               [OBJECT_CODE] = ISNULL(@OBJECT_CODE, [OBJECT_CODE])
         WHERE [GUID] = @GUID;
    ELSE
        INSERT INTO [dbo].[PERMISSION] ([GUID], [NAME], [DESCRIPTION], [OBJECT_CODE])
        VALUES (@GUID, @NAME, @DESCRIPTION, @OBJECT_CODE);
    SET @PROCESSED_GUID = @GUID;
END
GO
IF OBJECT_ID(N'[dbo].[MOD_PERMISSION_LINK]', N'P') IS NOT NULL DROP PROCEDURE [dbo].[MOD_PERMISSION_LINK]
GO
CREATE PROCEDURE [dbo].[MOD_PERMISSION_LINK]
    @GUID varchar(256) = NULL,
    @PERMISSION varchar(256) = NULL,
    @OBJECT_TYPE varchar(256) = NULL,
    @OBJECT_GUID varchar(256) = NULL,
    @VALIDFROM datetime = NULL,
    @VALIDTO datetime = NULL,
    @PROCESSED_GUID varchar(256) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    IF @GUID IS NULL SET @GUID = CONVERT(varchar(256), NEWID());
    IF EXISTS (SELECT 1 FROM [dbo].[PERMISSION_LINK] WHERE [GUID] = @GUID)
        UPDATE [dbo].[PERMISSION_LINK] SET [PERMISSION_GUID] = ISNULL(@PERMISSION, [PERMISSION_GUID]),
               [OBJECT_TYPE] = ISNULL(@OBJECT_TYPE, [OBJECT_TYPE]),
               [OBJECT_GUID] = ISNULL(@OBJECT_GUID, [OBJECT_GUID]),
               [VALID_FROM] = ISNULL(@VALIDFROM, [VALID_FROM]),
               [VALID_TO] = ISNULL(@VALIDTO, [VALID_TO])
         WHERE [GUID] = @GUID;
    ELSE
        INSERT INTO [dbo].[PERMISSION_LINK] ([GUID], [PERMISSION_GUID], [OBJECT_TYPE], [OBJECT_GUID], [VALID_FROM], [VALID_TO])
        VALUES (@GUID, @PERMISSION, @OBJECT_TYPE, @OBJECT_GUID, @VALIDFROM, @VALIDTO);
    SET @PROCESSED_GUID = @GUID;
END
GO
IF OBJECT_ID(N'[dbo].[MOD_PRODUCT_TREE]', N'P') IS NOT NULL DROP PROCEDURE [dbo].[MOD_PRODUCT_TREE]
GO
CREATE PROCEDURE [dbo].[MOD_PRODUCT_TREE]
    @GUID varchar(256) = NULL,
    @GTIN varchar(256) = NULL,
    @article varchar(256) = NULL,
    @name nvarchar(256) = NULL,
    @manufacturer_id varchar(256) = NULL,
    @parent_guid varchar(256) = NULL,
    @part_number varchar(256) = NULL,
    @last_serial varchar(256) = NULL,
    @IMAGE varbinary(max) = NULL,
    @PROCESSED_GUID varchar(256) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    IF @GUID IS NULL SET @GUID = CONVERT(varchar(256), NEWID());
    IF EXISTS (SELECT 1 FROM [dbo].[PRODUCT_TREE] WHERE [GUID] = @GUID)
        UPDATE [dbo].[PRODUCT_TREE] SET [GTIN] = ISNULL(@GTIN, [GTIN]),
               [ARTICLE] = ISNULL(@article, [ARTICLE]),
               [NAME] = ISNULL(@name, [NAME]),
               [MANUFACTURER_ID] = ISNULL(@manufacturer_id, [MANUFACTURER_ID]),
               [parent_guid] = ISNULL(@parent_guid, [parent_guid]),
               [PART_NUMBER] = ISNULL(@part_number, [PART_NUMBER]),
               [LastSerial] = ISNULL(@last_serial, [LastSerial])
         WHERE [GUID] = @GUID;
    ELSE
        INSERT INTO [dbo].[PRODUCT_TREE] ([GUID], [GTIN], [ARTICLE], [NAME], [MANUFACTURER_ID], [parent_guid], [PART_NUMBER], [LastSerial])
        VALUES (@GUID, @GTIN, @article, @name, @manufacturer_id, @parent_guid, @part_number, @last_serial);
    IF @IMAGE IS NOT NULL
    BEGIN
        DELETE FROM [dbo].[IMAGES] WHERE [REF_TYPE] = 'Product' AND [REF_ID] = @GUID;
        INSERT INTO [dbo].[IMAGES] ([GUID], [REF_TYPE], [REF_ID], [IMAGE]) VALUES (CONVERT(varchar(256), NEWID()), 'Product', @GUID, @IMAGE);
    END
    SET @PROCESSED_GUID = @GUID;
END
GO
IF OBJECT_ID(N'[dbo].[MOD_PRODUCT_DESC]', N'P') IS NOT NULL DROP PROCEDURE [dbo].[MOD_PRODUCT_DESC]
GO
CREATE PROCEDURE [dbo].[MOD_PRODUCT_DESC]
    @GUID varchar(50) = NULL,
    @PRODUCT_GUID varchar(50) = NULL,
    @GROUP_BARCODE varchar(256) = NULL,
    @DESCRIPTION nvarchar(256) = NULL,
    @DETAILS varchar(max) = NULL,
    @PROCESSED_GUID varchar(256) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    IF @GUID IS NULL SET @GUID = CONVERT(varchar(256), NEWID());
    IF EXISTS (SELECT 1 FROM [dbo].[PRODUCT_DESC] WHERE [GUID] = @GUID)
        UPDATE [dbo].[PRODUCT_DESC] SET [PRODUCT_GUID] = ISNULL(@PRODUCT_GUID, [PRODUCT_GUID]),
               [BARCODE] = ISNULL(@GROUP_BARCODE, [BARCODE]),
               [DESCRIPTION] = ISNULL(@DESCRIPTION, [DESCRIPTION]),
               [DETAILS] = ISNULL(@DETAILS, [DETAILS])
         WHERE [GUID] = @GUID;
    ELSE
        INSERT INTO [dbo].[PRODUCT_DESC] ([GUID], [PRODUCT_GUID], [BARCODE], [DESCRIPTION], [DETAILS])
        VALUES (@GUID, @PRODUCT_GUID, @GROUP_BARCODE, @DESCRIPTION, @DETAILS);
    SET @PROCESSED_GUID = @GUID;
END
GO
IF OBJECT_ID(N'[dbo].[MOD_REFERENCE]', N'P') IS NOT NULL DROP PROCEDURE [dbo].[MOD_REFERENCE]
GO
CREATE PROCEDURE [dbo].[MOD_REFERENCE]
    @GUID varchar(256) = NULL,
    @REFTYPE varchar(256) = NULL,
    @CODE varchar(256) = NULL,
    @VALUE varchar(256) = NULL,
    @PROCESSED_GUID varchar(256) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    IF @GUID IS NULL SET @GUID = CONVERT(varchar(256), NEWID());
    IF EXISTS (SELECT 1 FROM [dbo].[REFERENCE] WHERE [GUID] = @GUID)
        UPDATE [dbo].[REFERENCE] SET [category] = ISNULL(@REFTYPE, [category]),
               [code] = ISNULL(@CODE, [code]),
               [value] = ISNULL(@VALUE, [value])
         WHERE [GUID] = @GUID;
    ELSE
        INSERT INTO [dbo].[REFERENCE] ([GUID], [category], [code], [value])
        VALUES (@GUID, @REFTYPE, @CODE, @VALUE);
    SET @PROCESSED_GUID = @GUID;
END
GO
IF OBJECT_ID(N'[dbo].[MOD_SENSOR]', N'P') IS NOT NULL DROP PROCEDURE [dbo].[MOD_SENSOR]
GO
CREATE PROCEDURE [dbo].[MOD_SENSOR]
    @GUID varchar(50) = NULL,
    @CODE varchar(50) = NULL,
    @TYPE varchar(50) = NULL,
    @DESCRIPTION varchar(256) = NULL,
    @GLN varchar(50) = NULL,
    @PHISICALREADER varchar(80) = NULL,
    @LOCATIONGUID varchar(50) = NULL,
    @LASTTAG varchar(50) = NULL,
    @ALERTCHANNEL varchar(50) = NULL,
    @PROCESSED_GUID varchar(256) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    IF @GUID IS NULL SET @GUID = CONVERT(varchar(256), NEWID());
    IF EXISTS (SELECT 1 FROM [dbo].[SENSOR] WHERE [SensorID] = @GUID)
        UPDATE [dbo].[SENSOR] SET [NAME] = ISNULL(@CODE, [NAME]),
               [TYPE] = ISNULL(@TYPE, [TYPE]),
               [DESCRIPTION] = ISNULL(@DESCRIPTION, [DESCRIPTION]),
               [GLN] = ISNULL(@GLN, [GLN]),
               [PHISICAL_READER] = ISNULL(@PHISICALREADER, [PHISICAL_READER]),
               [LOCATION] = ISNULL(@LOCATIONGUID, [LOCATION]),
               [LAST_TAG] = ISNULL(@LASTTAG, [LAST_TAG]),
               [ALERT_CHANNEL] = ISNULL(@ALERTCHANNEL, [ALERT_CHANNEL])
         WHERE [SensorID] = @GUID;
    ELSE
        INSERT INTO [dbo].[SENSOR] ([SensorID], [NAME], [TYPE], [DESCRIPTION], [GLN], [PHISICAL_READER], [LOCATION], [LAST_TAG], [ALERT_CHANNEL])
        VALUES (@GUID, @CODE, @TYPE, @DESCRIPTION, @GLN, @PHISICALREADER, @LOCATIONGUID, @LASTTAG, @ALERTCHANNEL);
    SET @PROCESSED_GUID = @GUID;
END
GO
IF OBJECT_ID(N'[dbo].[MOD_SENSORCONTROL]', N'P') IS NOT NULL DROP PROCEDURE [dbo].[MOD_SENSORCONTROL]
GO
CREATE PROCEDURE [dbo].[MOD_SENSORCONTROL]
    @GUID varchar(256) = NULL,
    @SENSOR_GUID varchar(256) = NULL,
    @LOCATION_GUID varchar(256) = NULL,
    @PROCESSED_GUID varchar(256) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    IF @GUID IS NULL SET @GUID = CONVERT(varchar(256), NEWID());
    IF EXISTS (SELECT 1 FROM [dbo].[SENSORCONTROL] WHERE [GUID] = @GUID)
        UPDATE [dbo].[SENSORCONTROL] SET [SENSOR_GUID] = ISNULL(@SENSOR_GUID, [SENSOR_GUID]),
               [LOCATION_GUID] = ISNULL(@LOCATION_GUID, [LOCATION_GUID])
         WHERE [GUID] = @GUID;
    ELSE
        INSERT INTO [dbo].[SENSORCONTROL] ([GUID], [SENSOR_GUID], [LOCATION_GUID])
        VALUES (@GUID, @SENSOR_GUID, @LOCATION_GUID);
    SET @PROCESSED_GUID = @GUID;
END
GO
IF OBJECT_ID(N'[dbo].[MOD_SENSOREVENTS]', N'P') IS NOT NULL DROP PROCEDURE [dbo].[MOD_SENSOREVENTS]
GO
CREATE PROCEDURE [dbo].[MOD_SENSOREVENTS]
    @GUID varchar(50) = NULL,
    @SENSOR_GUID varchar(50) = NULL,
    @EVENT varchar(40) = NULL,
    @GPO varchar(40) = NULL,
    @PROCESSED_GUID varchar(256) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    IF @GUID IS NULL SET @GUID = CONVERT(varchar(256), NEWID());
    IF EXISTS (SELECT 1 FROM [dbo].[SENSOREVENTS] WHERE [GUID] = @GUID)
        UPDATE [dbo].[SENSOREVENTS] SET [SENSOR_GUID] = ISNULL(@SENSOR_GUID, [SENSOR_GUID]),
               [EVENT] = ISNULL(@EVENT, [EVENT]),
               [GPO] = ISNULL(@GPO, [GPO])
         WHERE [GUID] = @GUID;
    ELSE
        INSERT INTO [dbo].[SENSOREVENTS] ([GUID], [SENSOR_GUID], [EVENT], [GPO])
        VALUES (@GUID, @SENSOR_GUID, @EVENT, @GPO);
    SET @PROCESSED_GUID = @GUID;
END
GO
IF OBJECT_ID(N'[dbo].[MOD_TAGDATA]', N'P') IS NOT NULL DROP PROCEDURE [dbo].[MOD_TAGDATA]
GO
CREATE PROCEDURE [dbo].[MOD_TAGDATA]
    @GUID varchar(50) = NULL,
    @EPC varchar(128) = NULL,
    @TID varchar(128) = NULL,
    @RESERVED varchar(10) = NULL,
    @USER varchar(max) = NULL,
    @TYPE varchar(50) = NULL,
    @STATUS varchar(10) = NULL,
    @PROCESSED_GUID varchar(256) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    IF @GUID IS NULL SET @GUID = CONVERT(varchar(256), NEWID());
    IF EXISTS (SELECT 1 FROM [dbo].[TAGDATA] WHERE [GUID] = @GUID)
        UPDATE [dbo].[TAGDATA] SET [EPC] = ISNULL(@EPC, [EPC]),
               [TID] = ISNULL(@TID, [TID]),
               [RESERVED] = ISNULL(@RESERVED, [RESERVED]),
               [USER] = ISNULL(@USER, [USER]),
               [TYPE] = ISNULL(@TYPE, [TYPE]),
               [STATUS] = ISNULL(@STATUS, [STATUS])
         WHERE [GUID] = @GUID;
    ELSE
        INSERT INTO [dbo].[TAGDATA] ([GUID], [EPC], [TID], [RESERVED], [USER], [TYPE], [STATUS])
        VALUES (@GUID, @EPC, @TID, @RESERVED, @USER, @TYPE, @STATUS);
    SET @PROCESSED_GUID = @GUID;
END
GO
IF OBJECT_ID(N'[dbo].[MOD_UNIT]', N'P') IS NOT NULL DROP PROCEDURE [dbo].[MOD_UNIT]
GO
CREATE PROCEDURE [dbo].[MOD_UNIT]
    @amortization_cost decimal(18,2) = NULL,
    @balance_cost decimal(18,2) = NULL,
    @GUID varchar(256) = NULL,
    @name nvarchar(256) = NULL,
    @description nvarchar(256) = NULL,
    @GTIN varchar(256) = NULL,
    @product_GUID varchar(256) = NULL,
    @rfid varchar(256) = NULL,
    @barcode varchar(256) = NULL,
    @status int = NULL,
    @date datetime = NULL,
    @comment varchar(256) = NULL,
    @serialnum varchar(256) = NULL,
    @invnum varchar(256) = NULL,
    @location_GUID varchar(256) = NULL,
    @respperson_GUID varchar(256) = NULL,
    @owner_GUID varchar(256) = NULL,
    @custom_status varchar(256) = NULL,
    @new_location_GUID varchar(256) = NULL,
    @gate_status varchar(256) = NULL,
    @permission varchar(256) = NULL,
    @purchase_date datetime = NULL,
    @place varchar(256) = NULL,
    @last_event datetime = NULL,
    @unit_type varchar(256) = NULL,
    @IMAGE varbinary(max) = NULL,
    @usr_field01 varchar(256) = NULL,
    @usr_field02 varchar(256) = NULL,
    @usr_field03 varchar(256) = NULL,
    @usr_field04 varchar(256) = NULL,
    @usr_field05 varchar(256) = NULL,
    @manufacturedate datetime = NULL,
    @expirydate datetime = NULL,
    @PROCESSED_GUID varchar(256) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    IF @GUID IS NULL SET @GUID = CONVERT(varchar(256), NEWID());
    IF EXISTS (SELECT 1 FROM [dbo].[UNIT] WHERE [GUID] = @GUID)
        UPDATE [dbo].[UNIT] SET [amortizationcost] = ISNULL(@amortization_cost, [amortizationcost]),
               [balancecost] = ISNULL(@balance_cost, [balancecost]),
               [name] = ISNULL(@name, [name]),
               [description] = ISNULL(@description, [description]),
               [GTIN] = ISNULL(@GTIN, [GTIN]),
               [product] = ISNULL(@product_GUID, [product]),
               [rfid] = ISNULL(@rfid, [rfid]),
               [barcode] = ISNULL(@barcode, [barcode]),
               [status] = ISNULL(@status, [status]),
               [comment] = ISNULL(@comment, [comment]),
               [serial] = ISNULL(@serialnum, [serial]),
               [invnum] = ISNULL(@invnum, [invnum]),
               [LOCATION_ID] = ISNULL(@location_GUID, [LOCATION_ID]),
               [counterpart] = ISNULL(@respperson_GUID, [counterpart]),
               [ownerguid] = ISNULL(@owner_GUID, [ownerguid]),
               [custom_status] = ISNULL(@custom_status, [custom_status]),
               [new_location] = ISNULL(@new_location_GUID, [new_location]),
               [gate_status] = ISNULL(@gate_status, [gate_status]),
               [permission] = ISNULL(@permission, [permission]),
               [purchasedate] = ISNULL(@purchase_date, [purchasedate]),
               [place] = ISNULL(@place, [place]),
               [last_event] = ISNULL(@last_event, [last_event]),
               [recordtype] = ISNULL(@unit_type, [recordtype]),
               [usr_field01] = ISNULL(@usr_field01, [usr_field01]),
               [usr_field02] = ISNULL(@usr_field02, [usr_field02]),
               [usr_field03] = ISNULL(@usr_field03, [usr_field03]),
               [usr_field04] = ISNULL(@usr_field04, [usr_field04]),
               [usr_field05] = ISNULL(@usr_field05, [usr_field05]),
               [manufacture_date] = ISNULL(@manufacturedate, [manufacture_date]),
               [expiry_date] = ISNULL(@expirydate, [expiry_date]),
               [MODIFYDATE] = GETDATE()
         WHERE [GUID] = @GUID;
    ELSE
        INSERT INTO [dbo].[UNIT] ([GUID], [amortizationcost], [balancecost], [name], [description], [GTIN], [product], [rfid], [barcode], [status], [comment], [serial], [invnum], [LOCATION_ID], [counterpart], [ownerguid], [custom_status], [new_location], [gate_status], [permission], [purchasedate], [place], [last_event], [recordtype], [usr_field01], [usr_field02], [usr_field03], [usr_field04], [usr_field05], [manufacture_date], [expiry_date], [MODIFYDATE])
        VALUES (@GUID, @amortization_cost, @balance_cost, @name, @description, @GTIN, @product_GUID, @rfid, @barcode, @status, @comment, @serialnum, @invnum, @location_GUID, @respperson_GUID, @owner_GUID, @custom_status, @new_location_GUID, @gate_status, @permission, @purchase_date, @place, @last_event, @unit_type, @usr_field01, @usr_field02, @usr_field03, @usr_field04, @usr_field05, @manufacturedate, @expirydate, GETDATE());
    IF @IMAGE IS NOT NULL
    BEGIN
        DELETE FROM [dbo].[IMAGES] WHERE [REF_TYPE] = 'Unit' AND [REF_ID] = @GUID;
        INSERT INTO [dbo].[IMAGES] ([GUID], [REF_TYPE], [REF_ID], [IMAGE]) VALUES (CONVERT(varchar(256), NEWID()), 'Unit', @GUID, @IMAGE);
    END
    UPDATE [dbo].[UNIT]
       SET [GROUPDETAILS_GUID] = (SELECT MAX(d.[GUID]) FROM [dbo].[PRODUCT_DESC] d WHERE d.[PRODUCT_GUID] = [UNIT].[product] AND d.[DESCRIPTION] = [UNIT].[description])
     WHERE [GUID] = @GUID;
    SET @PROCESSED_GUID = @GUID;
END
GO
IF NOT EXISTS (SELECT 1 FROM [dbo].[DOCUMENT_TYPE] WHERE [GUID] = 'INVOICE') INSERT INTO [dbo].[DOCUMENT_TYPE] ([GUID], [Name]) VALUES ('INVOICE', N'INVOICE')
GO
IF NOT EXISTS (SELECT 1 FROM [dbo].[DOCUMENT_TYPE] WHERE [GUID] = 'INVENT') INSERT INTO [dbo].[DOCUMENT_TYPE] ([GUID], [Name]) VALUES ('INVENT', N'INVENT')
GO
IF NOT EXISTS (SELECT 1 FROM [dbo].[DOCUMENT_TYPE] WHERE [GUID] = 'DECLARATION') INSERT INTO [dbo].[DOCUMENT_TYPE] ([GUID], [Name]) VALUES ('DECLARATION', N'DECLARATION')
GO
