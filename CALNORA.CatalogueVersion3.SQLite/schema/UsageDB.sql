-- UsageDB.sqlite: usage statistics.
--
-- PersistentUsage is created exactly as API Usage/UsageApi.Database.cs
-- (CreatePersistentUsageTable) creates it. The other tables are the ones SQLite models
-- (SQLiteQueries/UsageDB/*/TableInfo.cs, readers in SQLiteDataBase.cs "UsageClientTracking").
--
-- Flags are INTEGER 0/1, dates are DateTime.Ticks (INTEGER). Row IDs the inserts leave out
-- are INTEGER PRIMARY KEY AUTOINCREMENT. Columns the readers parse with int.Parse (which throws
-- on NULL) are NOT NULL.

-- Same DDL as UsageApi.Database.cs line 36 (no key; the row is addressed by its text ID).
CREATE TABLE PersistentUsage ( TransferDate	INTEGER NOT NULL,ID   TEXT NOT NULL,MajorVersion	INTEGER NOT NULL,MinorVersion	INTEGER NOT NULL,PatchVersion	INTEGER NOT NULL,IsUsb INTEGER NOT NULL,ApplicationLanguage	TEXT NOT NULL,PublicationLanguages	TEXT NOT NULL,LastTransferTry	INTEGER NOT NULL,LastFailedTransferTry INTEGER NOT NULL);

-- Lookup: UsageDB/FeatureTypeTable; rows mirror SQLite Models/UsageDB/FeatureType.cs.
CREATE TABLE FeatureType (
    Feature_ID  INTEGER PRIMARY KEY AUTOINCREMENT,
    FeatureType TEXT NOT NULL                    -- enum name (FeatureType.ToString())
);

-- Lookup: UsageDB/InteractionTable; rows mirror SQLite Models/UsageDB/Action.cs.
CREATE TABLE Interaction (
    Interaction_ID  INTEGER PRIMARY KEY AUTOINCREMENT,
    InteractionName TEXT NOT NULL                -- enum name (Action.ToString())
);

-- Lookup: UsageDB/LanguageTable; rows mirror SQLite Models/UsageDB/Language.cs.
CREATE TABLE Language (
    Language_ID INTEGER PRIMARY KEY AUTOINCREMENT,
    lang_short  TEXT NOT NULL,                   -- ISO 639-1 code, lower case (enum name upper-cased)
    lang_full   TEXT NOT NULL                    -- English name
);

-- Application versions: UsageDB/VersionTable.
CREATE TABLE Version (
    Version_ID   INTEGER PRIMARY KEY AUTOINCREMENT,
    MajorVersion INTEGER NOT NULL,
    MinorVersion INTEGER NOT NULL,
    PatchVersion INTEGER NOT NULL,
    Introduced   INTEGER                         -- ticks
);

-- This installation: UsageDB/ClientTable; read by GetClientEntry.
CREATE TABLE Client (
    Client_ID    INTEGER PRIMARY KEY AUTOINCREMENT,
    GGUID        TEXT,
    IsUSB        INTEGER NOT NULL DEFAULT 0,
    ClientRegion TEXT
);

-- Chosen application languages: UsageDB/ClientLanguageTable; read by
-- GetClientLanguageEntries / GetLastClientLanguageEntry (ORDER BY ID DESC),
-- DeleteAllClientLanguagesWithoutLastRow.
CREATE TABLE ClientLanguage (
    ID          INTEGER PRIMARY KEY AUTOINCREMENT,
    Client_ID   INTEGER,                         -- Client.Client_ID
    Language_ID INTEGER,                         -- Language.Language_ID
    selected    INTEGER                          -- ticks
);

-- Chosen publication languages: UsageDB/PublicationLanguageTable; read by
-- GetPublicationLanguageEntries / GetActivePublicationLanguageEntry (IsRemoved = 0).
CREATE TABLE PublicationLanguage (
    ID          INTEGER PRIMARY KEY AUTOINCREMENT,
    Client_ID   INTEGER,                         -- Client.Client_ID
    Language_ID INTEGER,                         -- Language.Language_ID
    TimeStamp   INTEGER,                         -- ticks
    IsRemoved   INTEGER NOT NULL DEFAULT 0
);

-- Program runs: UsageDB/SessionTable; read by GetSessionEntries. The insert writes
-- Session_ID itself (SessionEntry.SessionID is a string), so it is a text key.
CREATE TABLE Session (
    Session_ID   TEXT NOT NULL PRIMARY KEY,
    Client_ID    INTEGER,                        -- Client.Client_ID
    Version_ID   INTEGER,                        -- Version.Version_ID
    SessionStart INTEGER,                        -- ticks
    SessionEnd   INTEGER                         -- ticks
);

-- What was done with a document: UsageDB/DocumentInteractionTable; read by
-- GetDocumentInteractionEntries / GetDocumentInteractionEntry.
CREATE TABLE DocumentInteraction (
    ID                 INTEGER PRIMARY KEY AUTOINCREMENT,
    Session_ID         TEXT,                     -- Session.Session_ID
    Asset_ID           TEXT,                     -- AssetDB Asset.AssetID
    LastPublishingDate INTEGER,                  -- ticks
    Interaction_ID     INTEGER NOT NULL,         -- Interaction.Interaction_ID
    Count              INTEGER NOT NULL DEFAULT 0,
    FeatureType_ID     INTEGER NOT NULL          -- FeatureType.Feature_ID
);

-- Converter topic actions: UsageDB/ConverterTopicInteractionTable.
CREATE TABLE ConverterTopicInteraction (
    ID             INTEGER PRIMARY KEY AUTOINCREMENT,
    Session_ID     TEXT,                         -- Session.Session_ID
    Topic_ID       TEXT,                         -- ConverterDB Topic.TopicID
    Interaction_ID INTEGER NOT NULL,
    Count          INTEGER NOT NULL DEFAULT 0,
    FeatureType_ID INTEGER NOT NULL
);

-- Converter unit actions: UsageDB/ConverterUnitInteractionTable.
CREATE TABLE ConverterUnitInteraction (
    ID             INTEGER PRIMARY KEY AUTOINCREMENT,
    Session_ID     TEXT,                         -- Session.Session_ID
    Topic_ID       TEXT,                         -- ConverterDB Topic.TopicID
    Unit_ID        TEXT,                         -- ConverterDB Unit.UnitID
    Name           TEXT,
    Gauge          TEXT,
    Interaction_ID INTEGER NOT NULL,
    Count          INTEGER NOT NULL DEFAULT 0,
    FeatureType_ID INTEGER NOT NULL
);

-- Calculator actions: UsageDB/ConverterCalculatorInteractionTable.
CREATE TABLE ConverterCalculatorInteraction (
    ID             INTEGER PRIMARY KEY AUTOINCREMENT,
    Session_ID     TEXT,                         -- Session.Session_ID
    Interaction_ID INTEGER NOT NULL,
    Count          INTEGER NOT NULL DEFAULT 0,
    FeatureType_ID INTEGER NOT NULL
);

-- Which tables a migration has handled: UsageDB/MigrationInfoTable; read by
-- GetMigrationTableInfoEntries (MigrationNumber = 1) and GetMigrationTableInfoEntry; updated and
-- deleted by TableName.
CREATE TABLE MigrationInfo (
    TableName       TEXT NOT NULL PRIMARY KEY,
    MigrationNumber INTEGER NOT NULL
);

-- FeatureType.cs: Publication = 1, Image = 2, Collection = 3, Converter = 4
INSERT INTO FeatureType (Feature_ID, FeatureType) VALUES (1, 'Publication');
INSERT INTO FeatureType (Feature_ID, FeatureType) VALUES (2, 'Image');
INSERT INTO FeatureType (Feature_ID, FeatureType) VALUES (3, 'Collection');
INSERT INTO FeatureType (Feature_ID, FeatureType) VALUES (4, 'Converter');

-- Action.cs: Internal = 1 ... Apply = 10
INSERT INTO Interaction (Interaction_ID, InteractionName) VALUES (1,  'Internal');
INSERT INTO Interaction (Interaction_ID, InteractionName) VALUES (2,  'External');
INSERT INTO Interaction (Interaction_ID, InteractionName) VALUES (3,  'Mail');
INSERT INTO Interaction (Interaction_ID, InteractionName) VALUES (4,  'Print');
INSERT INTO Interaction (Interaction_ID, InteractionName) VALUES (5,  'Add');
INSERT INTO Interaction (Interaction_ID, InteractionName) VALUES (6,  'Create');
INSERT INTO Interaction (Interaction_ID, InteractionName) VALUES (7,  'Copy');
INSERT INTO Interaction (Interaction_ID, InteractionName) VALUES (8,  'Edit');
INSERT INTO Interaction (Interaction_ID, InteractionName) VALUES (9,  'Delete');
INSERT INTO Interaction (Interaction_ID, InteractionName) VALUES (10, 'Apply');

-- Language.cs: EN = 1 ... LV = 25
INSERT INTO Language (Language_ID, lang_short, lang_full) VALUES (1,  'en', 'English');
INSERT INTO Language (Language_ID, lang_short, lang_full) VALUES (2,  'de', 'German');
INSERT INTO Language (Language_ID, lang_short, lang_full) VALUES (3,  'fr', 'French');
INSERT INTO Language (Language_ID, lang_short, lang_full) VALUES (4,  'es', 'Spanish');
INSERT INTO Language (Language_ID, lang_short, lang_full) VALUES (5,  'it', 'Italian');
INSERT INTO Language (Language_ID, lang_short, lang_full) VALUES (6,  'zh', 'Chinese');
INSERT INTO Language (Language_ID, lang_short, lang_full) VALUES (7,  'ru', 'Russian');
INSERT INTO Language (Language_ID, lang_short, lang_full) VALUES (8,  'pt', 'Portuguese');
INSERT INTO Language (Language_ID, lang_short, lang_full) VALUES (9,  'ko', 'Korean');
INSERT INTO Language (Language_ID, lang_short, lang_full) VALUES (10, 'ja', 'Japanese');
INSERT INTO Language (Language_ID, lang_short, lang_full) VALUES (11, 'cs', 'Czech');
INSERT INTO Language (Language_ID, lang_short, lang_full) VALUES (12, 'da', 'Danish');
INSERT INTO Language (Language_ID, lang_short, lang_full) VALUES (13, 'et', 'Estonian');
INSERT INTO Language (Language_ID, lang_short, lang_full) VALUES (14, 'hu', 'Hungarian');
INSERT INTO Language (Language_ID, lang_short, lang_full) VALUES (15, 'fi', 'Finnish');
INSERT INTO Language (Language_ID, lang_short, lang_full) VALUES (16, 'lt', 'Lithuanian');
INSERT INTO Language (Language_ID, lang_short, lang_full) VALUES (17, 'nl', 'Dutch');
INSERT INTO Language (Language_ID, lang_short, lang_full) VALUES (18, 'no', 'Norwegian');
INSERT INTO Language (Language_ID, lang_short, lang_full) VALUES (19, 'pl', 'Polish');
INSERT INTO Language (Language_ID, lang_short, lang_full) VALUES (20, 'ro', 'Romanian');
INSERT INTO Language (Language_ID, lang_short, lang_full) VALUES (21, 'sk', 'Slovak');
INSERT INTO Language (Language_ID, lang_short, lang_full) VALUES (22, 'sl', 'Slovenian');
INSERT INTO Language (Language_ID, lang_short, lang_full) VALUES (23, 'sv', 'Swedish');
INSERT INTO Language (Language_ID, lang_short, lang_full) VALUES (24, 'tr', 'Turkish');
INSERT INTO Language (Language_ID, lang_short, lang_full) VALUES (25, 'lv', 'Latvian');
