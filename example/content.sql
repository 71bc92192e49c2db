-- Example content of the example site (run by example/start on an empty database, after the
-- stand-in's schema). Ids are fixed so the settings file and the tests can name them.

INSERT INTO umbracoNode (id, uniqueId, parentId, level, path, sortOrder, trashed, text, nodeObjectType, createDate) VALUES
  (1001, 'f75008e8-fbb7-5cc4-878a-ac875f149031', -1, 1, '-1,1001', 0, 0, 'Home', '6fbde604-4178-42ce-a10b-8a2600a2f07d', '2026-01-05 10:00:00'),
  (1002, '846cc574-7bc7-57d5-8976-0a4385fd0811', -1, 1, '-1,1002', 1, 0, 'Page', '6fbde604-4178-42ce-a10b-8a2600a2f07d', '2026-01-05 10:00:00'),
  (1010, 'dc60d413-1de3-57f6-8515-60486eb05a30', -1, 1, '-1,1010', 0, 0, 'Textstring', '30a2a501-1978-4ddb-a57b-f7efed43ba3c', '2026-01-05 10:00:00'),
  (1011, '2e00a592-0054-52d9-bb46-ebd403738ac0', -1, 1, '-1,1011', 1, 0, 'Textarea', '30a2a501-1978-4ddb-a57b-f7efed43ba3c', '2026-01-05 10:00:00'),
  (1012, '3acfd67d-83ca-5bfc-b5f2-f6431e96cd0a', -1, 1, '-1,1012', 2, 0, 'Rich Text Editor', '30a2a501-1978-4ddb-a57b-f7efed43ba3c', '2026-01-05 10:00:00'),
  (1013, 'd1863362-7cce-5765-9df6-66211e6b40a8', -1, 1, '-1,1013', 3, 0, 'True/false', '30a2a501-1978-4ddb-a57b-f7efed43ba3c', '2026-01-05 10:00:00'),
  (1014, '608d8964-e966-517f-98c0-db3607dbeaa7', -1, 1, '-1,1014', 4, 0, 'SEO Checker', '30a2a501-1978-4ddb-a57b-f7efed43ba3c', '2026-01-05 10:00:00'),
  (1015, '7255be54-721b-532f-83d6-2eb8ff4a066c', -1, 1, '-1,1015', 5, 0, 'SEO Checker Social', '30a2a501-1978-4ddb-a57b-f7efed43ba3c', '2026-01-05 10:00:00'),
  (1016, '9c3d5863-56bf-52b0-a415-904fc3ec6140', -1, 1, '-1,1016', 6, 0, 'SEO Checker Meta Robots', '30a2a501-1978-4ddb-a57b-f7efed43ba3c', '2026-01-05 10:00:00'),
  (1017, '5f5a7199-f6d2-595c-89ce-6a6dfed5e7f3', -1, 1, '-1,1017', 7, 0, 'SEO Checker XML Sitemap', '30a2a501-1978-4ddb-a57b-f7efed43ba3c', '2026-01-05 10:00:00'),
  (1018, '3bf2decf-124b-54a1-a7f7-6502948a1e9e', -1, 1, '-1,1018', 8, 0, 'SEO Checker Redirects', '30a2a501-1978-4ddb-a57b-f7efed43ba3c', '2026-01-05 10:00:00'),
  (1019, 'e2c8da3f-c15b-5789-9ac9-5845de3c98a4', -1, 1, '-1,1019', 9, 0, 'Image Cropper', '30a2a501-1978-4ddb-a57b-f7efed43ba3c', '2026-01-05 10:00:00'),
  (1020, '803d7578-ba42-5232-9042-5410835feff4', -1, 1, '-1,1020', 10, 0, 'Label (integer)', '30a2a501-1978-4ddb-a57b-f7efed43ba3c', '2026-01-05 10:00:00'),
  (1030, '98a2644f-47b1-5158-9ccf-f5b60a24fe00', -1, 1, '-1,1030', 0, 0, 'Home', 'a2cb7800-f571-4787-9638-bc48539a0efb', '2026-01-05 10:00:00'),
  (1031, 'a1a13293-9774-5963-b4eb-07eee12556e7', -1, 1, '-1,1031', 1, 0, 'Page', 'a2cb7800-f571-4787-9638-bc48539a0efb', '2026-01-05 10:00:00'),
  (1032, '07ddd434-a0b8-5557-bd5b-063bd5e5d67b', -1, 1, '-1,1032', 2, 0, 'Not Found', 'a2cb7800-f571-4787-9638-bc48539a0efb', '2026-01-05 10:00:00'),
  (1040, '01428a81-9b2e-5351-83e7-8c4c5b833af0', -1, 1, '-1,1040', 3, 0, 'Image', '4ea4382b-2f5a-4c2b-9587-ae9b3cf3602e', '2026-01-05 10:00:00'),
  (1041, 'e9e77426-fcf8-5874-bfe0-1fa151c65a3c', -1, 1, '-1,1041', 4, 0, 'Folder', '4ea4382b-2f5a-4c2b-9587-ae9b3cf3602e', '2026-01-05 10:00:00'),
  (1050, 'c52632ea-a11e-5eb9-a178-f2bfbd2d37fd', -1, 1, '-1,1050', 0, 0, 'Home', 'c66ba18e-eaf3-4cff-8a22-41b16d66a972', '2026-01-05 10:00:00'),
  (1051, '1b66f7f1-b983-5fca-beb8-ed761f4adce7', 1050, 2, '-1,1050,1051', 0, 0, 'About Us', 'c66ba18e-eaf3-4cff-8a22-41b16d66a972', '2026-01-05 10:00:00'),
  (1052, 'de2b6953-699c-5636-bc3e-68b1d207dd8d', 1050, 2, '-1,1050,1052', 1, 0, 'Products', 'c66ba18e-eaf3-4cff-8a22-41b16d66a972', '2026-01-05 10:00:00'),
  (1053, 'ed1be9b3-adce-5a1f-b9a4-3af951d83c1f', 1050, 2, '-1,1050,1053', 2, 0, 'Broken Links', 'c66ba18e-eaf3-4cff-8a22-41b16d66a972', '2026-01-05 10:00:00'),
  (1054, '3d97240a-65ea-525f-abe5-8bfd95ebbdc3', 1050, 2, '-1,1050,1054', 3, 0, 'Hidden Page', 'c66ba18e-eaf3-4cff-8a22-41b16d66a972', '2026-01-05 10:00:00'),
  (1055, 'fbb0753e-1e28-58ca-a671-0342ff279103', 1050, 2, '-1,1050,1055', 4, 0, 'Members Only', 'c66ba18e-eaf3-4cff-8a22-41b16d66a972', '2026-01-05 10:00:00'),
  (1056, 'f361d780-6975-55be-b23b-614578216d97', 1050, 2, '-1,1050,1056', 5, 0, 'Page Not Found', 'c66ba18e-eaf3-4cff-8a22-41b16d66a972', '2026-01-05 10:00:00'),
  (1057, '613ffc9f-b595-54f3-89ea-48c2f9d02fd9', 1050, 2, '-1,1050,1057', 6, 0, 'Draft Page', 'c66ba18e-eaf3-4cff-8a22-41b16d66a972', '2026-01-05 10:00:00'),
  (1058, 'a3f1c7de-2b53-5e0c-9d41-6f2b8e7c1058', 1050, 2, '-1,1050,1058', 7, 0, 'Not In Sitemap', 'c66ba18e-eaf3-4cff-8a22-41b16d66a972', '2026-01-05 10:00:00'),
  (1060, 'b8ec1304-aa50-55c0-893e-32192c1d2128', -1, 1, '-1,1060', 0, 0, 'Images', 'b796f64c-1f99-4ffb-b886-4bf4bc011a9c', '2026-01-05 10:00:00'),
  (1061, 'b1e83d03-a2ff-5f21-94bf-030594739e26', 1060, 2, '-1,1060,1061', 0, 0, 'Photo', 'b796f64c-1f99-4ffb-b886-4bf4bc011a9c', '2026-01-05 10:00:00');

INSERT INTO cmsTemplate (nodeId, alias) VALUES
  (1001, 'home'),
  (1002, 'page');

INSERT INTO umbracoDataType (nodeId, propertyEditorAlias, dbType, config) VALUES
  (1010, 'Umbraco.TextBox', 'Nvarchar', NULL),
  (1011, 'Umbraco.TextArea', 'Ntext', NULL),
  (1012, 'Umbraco.TinyMCE', 'Ntext', NULL),
  (1013, 'Umbraco.TrueFalse', 'Integer', NULL),
  (1014, 'SEOChecker', 'Ntext', '{"validationMode": "always", "mapTitle": "", "Keywords": "", "mapDescription": "", "useKeywordTag": true, "keywordSelectionTool": ""}'),
  (1015, 'SEOChecker.SEOCheckerSocialPropertyEditor', 'Ntext', '{"mapTitle": "", "mapDescription": "", "mapImage": ""}'),
  (1016, 'SEOChecker.RobotsTxt', 'Ntext', NULL),
  (1017, 'SEOChecker.XMLSitemap', 'Ntext', NULL),
  (1018, 'SEOChecker.Redirects', 'Ntext', NULL),
  (1019, 'Umbraco.ImageCropper', 'Ntext', NULL),
  (1020, 'Umbraco.Label', 'Integer', NULL);

INSERT INTO cmsContentType (nodeId, alias, icon, isElement) VALUES
  (1030, 'home', 'icon-home', 0),
  (1031, 'page', 'icon-document', 0),
  (1032, 'notFound', 'icon-alert', 0),
  (1040, 'Image', 'icon-picture', 0),
  (1041, 'Folder', 'icon-folder', 0);

INSERT INTO cmsPropertyType (id, dataTypeId, contentTypeId, propertyTypeGroupId, Alias, Name, sortOrder) VALUES
  (1100, 1010, 1030, NULL, 'title', 'Title', 0),
  (1101, 1011, 1030, NULL, 'metaDescription', 'Meta description', 1),
  (1102, 1012, 1030, NULL, 'bodyText', 'Body text', 2),
  (1103, 1014, 1030, NULL, 'seo', 'SEO', 3),
  (1104, 1015, 1030, NULL, 'social', 'Social', 4),
  (1105, 1016, 1030, NULL, 'robots', 'Meta robots', 5),
  (1106, 1017, 1030, NULL, 'sitemap', 'XML sitemap', 6),
  (1107, 1018, 1030, NULL, 'redirects', 'Redirects', 7),
  (1108, 1013, 1030, NULL, 'umbracoNaviHide', 'Hide in navigation', 8),
  (1109, 1010, 1031, NULL, 'title', 'Title', 0),
  (1110, 1011, 1031, NULL, 'metaDescription', 'Meta description', 1),
  (1111, 1012, 1031, NULL, 'bodyText', 'Body text', 2),
  (1112, 1014, 1031, NULL, 'seo', 'SEO', 3),
  (1113, 1015, 1031, NULL, 'social', 'Social', 4),
  (1114, 1016, 1031, NULL, 'robots', 'Meta robots', 5),
  (1115, 1017, 1031, NULL, 'sitemap', 'XML sitemap', 6),
  (1116, 1018, 1031, NULL, 'redirects', 'Redirects', 7),
  (1117, 1013, 1031, NULL, 'umbracoNaviHide', 'Hide in navigation', 8),
  (1118, 1010, 1031, NULL, 'umbracoUrlName', 'URL name', 9),
  (1119, 1013, 1031, NULL, 'seoXmlSiteMapHide', 'Hide in XML sitemap', 10),
  (1120, 1010, 1032, NULL, 'title', 'Title', 0),
  (1121, 1012, 1032, NULL, 'bodyText', 'Body text', 1),
  (1122, 1019, 1040, NULL, 'umbracoFile', 'Upload image', 0),
  (1123, 1020, 1040, NULL, 'umbracoWidth', 'Width', 1),
  (1124, 1020, 1040, NULL, 'umbracoHeight', 'Height', 2),
  (1125, 1020, 1040, NULL, 'umbracoBytes', 'Size', 3),
  (1126, 1010, 1040, NULL, 'umbracoExtension', 'Type', 4);

INSERT INTO cmsDocumentType (contentTypeNodeId, templateNodeId, IsDefault) VALUES
  (1030, 1001, 1),
  (1031, 1002, 1),
  (1032, 1002, 1);

INSERT INTO umbracoContent (nodeId, contentTypeId) VALUES
  (1050, 1030),
  (1051, 1031),
  (1052, 1031),
  (1053, 1031),
  (1054, 1031),
  (1055, 1031),
  (1056, 1032),
  (1057, 1031),
  (1058, 1031),
  (1060, 1041),
  (1061, 1040);

INSERT INTO umbracoContentVersion (id, nodeId, versionDate, userId, current, text) VALUES
  (1050, 1050, '2026-01-05 10:00:00', -1, 1, 'Home'),
  (1051, 1051, '2026-01-05 10:00:00', -1, 1, 'About Us'),
  (1052, 1052, '2026-01-05 10:00:00', -1, 1, 'Products'),
  (1053, 1053, '2026-01-05 10:00:00', -1, 1, 'Broken Links'),
  (1054, 1054, '2026-01-05 10:00:00', -1, 1, 'Hidden Page'),
  (1055, 1055, '2026-01-05 10:00:00', -1, 1, 'Members Only'),
  (1056, 1056, '2026-01-05 10:00:00', -1, 1, 'Page Not Found'),
  (1057, 1057, '2026-01-05 10:00:00', -1, 1, 'Draft Page'),
  (1058, 1058, '2026-01-05 10:00:00', -1, 1, 'Not In Sitemap'),
  (1060, 1060, '2026-01-05 10:00:00', -1, 1, 'Images'),
  (1061, 1061, '2026-01-05 10:00:00', -1, 1, 'Photo');

INSERT INTO umbracoDocument (nodeId, published, edited) VALUES
  (1050, 1, 0),
  (1051, 1, 0),
  (1052, 1, 0),
  (1053, 1, 0),
  (1054, 1, 0),
  (1055, 1, 0),
  (1056, 1, 0),
  (1057, 0, 0),
  (1058, 1, 0);

INSERT INTO umbracoDocumentVersion (id, templateId, published) VALUES
  (1050, 1001, 1),
  (1051, 1002, 1),
  (1052, 1002, 1),
  (1053, 1002, 1),
  (1054, 1002, 1),
  (1055, 1002, 1),
  (1056, 1002, 1),
  (1057, 1002, 0),
  (1058, 1002, 1);

INSERT INTO umbracoPropertyData (versionId, propertyTypeId, languageId, segment, intValue, decimalValue, varcharValue, textValue) VALUES
  (1050, 1100, NULL, NULL, NULL, NULL, 'Welcome', NULL),
  (1050, 1101, NULL, NULL, NULL, NULL, NULL, 'The example site of the SEO Checker add-on.'),
  (1050, 1102, NULL, NULL, NULL, NULL, NULL, '<h1>Welcome</h1><p>Read <a href="/about-us/" title="About us">about us</a> and our <a href="/products/" title="Products">products</a>.</p>'),
  (1050, 1103, NULL, NULL, NULL, NULL, NULL, '<SEOCheckerValues><focusKeyword>welcome</focusKeyword><title>Welcome to the example</title><keywords /><description>The example site of the SEO Checker add-on.</description><culture /><isBluePrint>false</isBluePrint></SEOCheckerValues>'),
  (1051, 1109, NULL, NULL, NULL, NULL, 'About us', NULL),
  (1051, 1110, NULL, NULL, NULL, NULL, NULL, 'Who we are and what we do.'),
  (1051, 1111, NULL, NULL, NULL, NULL, NULL, '<h1>About us</h1><p>We build example sites about SEO.</p>'),
  (1051, 1112, NULL, NULL, NULL, NULL, NULL, '<SEOCheckerValues><focusKeyword>about</focusKeyword><title>About the example company</title><keywords /><description>Who we are, what we do and why SEO matters to us.</description><culture /><isBluePrint>false</isBluePrint></SEOCheckerValues>'),
  (1051, 1113, NULL, NULL, NULL, NULL, NULL, '<SEOCheckerSocialValues><ogTitle>About the company</ogTitle><ogDescription>Who we are.</ogDescription><twitterTitle>About us on Twitter</twitterTitle><twitterDescription>Who we are, briefly.</twitterDescription><socialImage>{"id":1061,"udi":"umb://media/b1e83d03a2ff5f2194bf030594739e26","mediaType":"Image","mediaUrl":"/media/1061/photo.png","imageOrientation":"Landscape","faceBookWidth":1200,"faceBookHeight":630,"twitterWidth":750,"twitterHeight":500}</socialImage></SEOCheckerSocialValues>'),
  (1051, 1114, NULL, NULL, NULL, NULL, NULL, '<SEOCheckerMetaRobotValues><index>noindex</index><follow>follow</follow></SEOCheckerMetaRobotValues>'),
  (1051, 1115, NULL, NULL, NULL, NULL, NULL, '<SEOCheckerXMLSitemapValues><priority>0.9</priority><changeFrequency>monthly</changeFrequency></SEOCheckerXMLSitemapValues>'),
  (1052, 1109, NULL, NULL, NULL, NULL, 'Products', NULL),
  (1052, 1111, NULL, NULL, NULL, NULL, NULL, '<h1>Our range</h1><p>Things we sell.</p>'),
  (1052, 1112, NULL, NULL, NULL, NULL, NULL, '<SEOCheckerValues><focusKeyword>products</focusKeyword><title></title><keywords /><description></description><culture /><isBluePrint>false</isBluePrint></SEOCheckerValues>'),
  (1053, 1109, NULL, NULL, NULL, NULL, 'Broken links', NULL),
  (1053, 1110, NULL, NULL, NULL, NULL, NULL, 'A page with a broken link and an image without alt text.'),
  (1053, 1111, NULL, NULL, NULL, NULL, NULL, '<h1>Broken links</h1><p><a href="/does-not-exist/" title="Gone">This link is broken</a>.</p><p><img src="/media/1061/photo.png" /></p>'),
  (1054, 1109, NULL, NULL, NULL, NULL, 'Hidden', NULL),
  (1054, 1111, NULL, NULL, NULL, NULL, NULL, '<h1>Hidden</h1>'),
  (1054, 1117, NULL, NULL, 1, NULL, NULL, NULL),
  (1055, 1109, NULL, NULL, NULL, NULL, 'Members only', NULL),
  (1055, 1111, NULL, NULL, NULL, NULL, NULL, '<h1>Members only</h1>'),
  (1056, 1120, NULL, NULL, NULL, NULL, 'Page not found', NULL),
  (1056, 1121, NULL, NULL, NULL, NULL, NULL, '<h1>Page not found</h1><p>Sorry, this page does not exist.</p>'),
  (1057, 1109, NULL, NULL, NULL, NULL, 'Draft', NULL),
  (1057, 1111, NULL, NULL, NULL, NULL, NULL, '<h1>Draft</h1>'),
  (1058, 1109, NULL, NULL, NULL, NULL, 'Not in the sitemap', NULL),
  (1058, 1111, NULL, NULL, NULL, NULL, NULL, '<h1>Not in the sitemap</h1>'),
  (1058, 1119, NULL, NULL, 1, NULL, NULL, NULL),
  (1061, 1122, NULL, NULL, NULL, NULL, NULL, '{"src": "/media/1061/photo.png", "crops": []}'),
  (1061, 1123, NULL, NULL, 1200, NULL, NULL, NULL),
  (1061, 1124, NULL, NULL, 630, NULL, NULL, NULL),
  (1061, 1125, NULL, NULL, 2048, NULL, NULL, NULL),
  (1061, 1126, NULL, NULL, NULL, NULL, 'png', NULL);

INSERT INTO umbracoLanguage (id, languageISOCode, languageCultureName, isDefaultVariantLang) VALUES
  (1, 'en-US', 'English (United States)', 1);

INSERT INTO umbracoDomain (domainDefaultLanguage, domainRootStructureID, domainName) VALUES
  (1, 1050, 'localhost');

INSERT INTO umbracoAccess (id, nodeId, loginNodeId, noAccessNodeId) VALUES
  ('b1d4b25c-8a37-4e3e-9a8b-5a2a5e6e1055', 1055, 1056, 1056);

INSERT INTO umbracoUser (id, userName, userLogin, userEmail, userDisabled) VALUES
  (1, 'Administrator', 'admin', 'admin@localhost.localdomain', 0),
  (2, 'Editor', 'editor', 'editor@localhost.localdomain', 0);

INSERT INTO umbracoUserGroup (id, userGroupAlias, userGroupName) VALUES
  (1, 'admin', 'Administrators'),
  (2, 'editor', 'Editors');

INSERT INTO umbracoUser2UserGroup (userId, userGroupId) VALUES
  (1, 1),
  (2, 2);

INSERT INTO umbracoUserGroup2App (userGroupId, app) VALUES
  (1, 'content'),
  (1, 'media'),
  (1, 'settings'),
  (1, 'users'),
  (2, 'content'),
  (2, 'media'),
  (2, 'seochecker');
