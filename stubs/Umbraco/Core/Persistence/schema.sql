-- Stand-in for the Umbraco 8 host: the Umbraco tables the add-on and the stand-in read, for
-- MariaDB, columns named as the add-on's SQL names them. Run by the boot when umbracoNode is missing.
CREATE TABLE umbracoNode (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  uniqueId CHAR(36) NOT NULL,
  parentId INT NOT NULL,
  level INT NOT NULL,
  path VARCHAR(150) NOT NULL,
  sortOrder INT NOT NULL,
  trashed TINYINT(1) NOT NULL DEFAULT 0,
  nodeUser INT NULL,
  text VARCHAR(255) NULL,
  nodeObjectType CHAR(36) NULL,
  createDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) AUTO_INCREMENT = 1000 CHARACTER SET utf8mb4;
CREATE TABLE umbracoContent (nodeId INT NOT NULL PRIMARY KEY, contentTypeId INT NOT NULL) CHARACTER SET utf8mb4;
CREATE TABLE umbracoContentVersion (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  nodeId INT NOT NULL,
  versionDate DATETIME NOT NULL,
  userId INT NULL,
  current TINYINT(1) NOT NULL,
  text VARCHAR(255) NULL
) CHARACTER SET utf8mb4;
CREATE TABLE umbracoDocument (nodeId INT NOT NULL PRIMARY KEY, published TINYINT(1) NOT NULL, edited TINYINT(1) NOT NULL) CHARACTER SET utf8mb4;
CREATE TABLE umbracoDocumentVersion (id INT NOT NULL PRIMARY KEY, templateId INT NULL, published TINYINT(1) NOT NULL) CHARACTER SET utf8mb4;
CREATE TABLE umbracoPropertyData (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  versionId INT NOT NULL,
  propertyTypeId INT NOT NULL,
  languageId INT NULL,
  segment VARCHAR(256) NULL,
  intValue INT NULL,
  decimalValue DECIMAL(38,6) NULL,
  dateValue DATETIME NULL,
  varcharValue VARCHAR(512) NULL,
  textValue LONGTEXT NULL
) CHARACTER SET utf8mb4;
CREATE TABLE cmsContentType (pk INT NOT NULL AUTO_INCREMENT PRIMARY KEY, nodeId INT NOT NULL, alias VARCHAR(255) NULL, icon VARCHAR(255) NULL, isElement TINYINT(1) NOT NULL DEFAULT 0) CHARACTER SET utf8mb4;
CREATE TABLE cmsContentType2ContentType (parentContentTypeId INT NOT NULL, childContentTypeId INT NOT NULL, PRIMARY KEY (parentContentTypeId, childContentTypeId)) CHARACTER SET utf8mb4;
CREATE TABLE cmsPropertyType (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  dataTypeId INT NOT NULL,
  contentTypeId INT NOT NULL,
  propertyTypeGroupId INT NULL,
  Alias VARCHAR(255) NOT NULL,
  Name VARCHAR(255) NULL,
  sortOrder INT NOT NULL DEFAULT 0
) CHARACTER SET utf8mb4;
CREATE TABLE cmsDocumentType (contentTypeNodeId INT NOT NULL, templateNodeId INT NOT NULL, IsDefault TINYINT(1) NOT NULL DEFAULT 0, PRIMARY KEY (contentTypeNodeId, templateNodeId)) CHARACTER SET utf8mb4;
CREATE TABLE cmsTemplate (pk INT NOT NULL AUTO_INCREMENT PRIMARY KEY, nodeId INT NOT NULL, alias VARCHAR(100) NULL) CHARACTER SET utf8mb4;
CREATE TABLE umbracoDataType (nodeId INT NOT NULL PRIMARY KEY, propertyEditorAlias VARCHAR(255) NOT NULL, dbType VARCHAR(50) NOT NULL, config LONGTEXT NULL) CHARACTER SET utf8mb4;
CREATE TABLE umbracoLanguage (id INT NOT NULL AUTO_INCREMENT PRIMARY KEY, languageISOCode VARCHAR(14) NULL, languageCultureName VARCHAR(100) NULL, isDefaultVariantLang TINYINT(1) NOT NULL DEFAULT 0) CHARACTER SET utf8mb4;
CREATE TABLE umbracoDomain (id INT NOT NULL AUTO_INCREMENT PRIMARY KEY, domainDefaultLanguage INT NULL, domainRootStructureID INT NULL, domainName VARCHAR(255) NOT NULL) CHARACTER SET utf8mb4;
CREATE TABLE umbracoAccess (id CHAR(36) NOT NULL PRIMARY KEY, nodeId INT NOT NULL, loginNodeId INT NOT NULL, noAccessNodeId INT NOT NULL) CHARACTER SET utf8mb4;
CREATE TABLE umbracoKeyValue (`key` VARCHAR(256) NOT NULL PRIMARY KEY, value VARCHAR(255) NULL, updated DATETIME NOT NULL) CHARACTER SET utf8mb4;
CREATE TABLE umbracoUser (id INT NOT NULL AUTO_INCREMENT PRIMARY KEY, userName VARCHAR(255) NOT NULL, userLogin VARCHAR(125) NOT NULL, userEmail VARCHAR(255) NOT NULL, userDisabled TINYINT(1) NOT NULL DEFAULT 0) CHARACTER SET utf8mb4;
CREATE TABLE umbracoUserGroup (id INT NOT NULL AUTO_INCREMENT PRIMARY KEY, userGroupAlias VARCHAR(200) NOT NULL, userGroupName VARCHAR(200) NOT NULL) CHARACTER SET utf8mb4;
CREATE TABLE umbracoUser2UserGroup (userId INT NOT NULL, userGroupId INT NOT NULL, PRIMARY KEY (userId, userGroupId)) CHARACTER SET utf8mb4;
CREATE TABLE umbracoUserGroup2App (userGroupId INT NOT NULL, app VARCHAR(50) NOT NULL, PRIMARY KEY (userGroupId, app)) CHARACTER SET utf8mb4;
