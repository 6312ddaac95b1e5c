-- PersonalDB.sqlite: the user's settings.
--
-- Flags are INTEGER 0/1 (read with .ToString().Equals("1"); BOOLEAN would come back as
-- "True"). Every value is bound as text by the query builders; INTEGER columns store "1" as 1.

-- Settings row: PersonalDB/ConfigTable. Readers only look at PKConfigID 1
-- (GetDefaultConfiguration); the SQLiteAPI.Update* setters address it by PKConfigID.
-- InsertCatalogueConfiguration uses InsertWithReturnOfLastRowID.
CREATE TABLE Config (
    PKConfigID                 INTEGER PRIMARY KEY AUTOINCREMENT,
    SplashScreen               INTEGER NOT NULL DEFAULT 1,
    FeatureImage               INTEGER NOT NULL DEFAULT 1,
    FeaturePublication         INTEGER NOT NULL DEFAULT 1,
    FeatureCollection          INTEGER NOT NULL DEFAULT 1,  -- not written by ConfigTable.InsertQuery
    FeatureConverter           INTEGER NOT NULL DEFAULT 1,  -- not written by ConfigTable.InsertQuery
    GUILanguage                TEXT,                        -- culture code of the user interface
    fkDownloadRefreshRateID    INTEGER,                     -- ID of the chosen update interval
    ImageStandardViewer        TEXT,                        -- 'internal' or 'external' (catalogue InternalExternalViewer.ToString())
    PublicationStandardViewer  TEXT,                        -- 'internal' or 'external'
    AcceptLicenseAgreement     INTEGER NOT NULL DEFAULT 0,
    ShowSplashScreenUSBWarning INTEGER NOT NULL DEFAULT 1
);

-- Refresh rates: PersonalDB/DownloadRefreshRateTable. No reader and no column writer exists in
-- the code; the table is kept empty (the update intervals the settings view shows live in
-- UpdaterDB.Intervals).
CREATE TABLE DownloadRefreshRate (
    PKRefreshID       INTEGER PRIMARY KEY AUTOINCREMENT,
    IntervalType      TEXT,
    IntervalInDays    INTEGER,
    XMlRessourcesName TEXT
);

-- Publication languages the user switched on: PersonalDB/ConfigPublicationLanguageTable.
-- Read by GetActivatedPublicationLanguages / ExistsPublicationLanguageConfigInDatabase
-- (fkConfigID = 1), deleted by (fkConfigID, CultureName).
CREATE TABLE ConfigPublicationLanguage (
    fkConfigID  INTEGER NOT NULL,                -- Config.PKConfigID
    CultureName TEXT NOT NULL,                   -- CultureInfo.Name, e.g. 'en'
    PRIMARY KEY (fkConfigID, CultureName)
);

-- Saved filters: PersonalDB/ConfigImageFilterTable and ConfigPublicationFilterTable.
-- Only TableInfo and delete-by-fkConfigID exist in the code; no reader.
CREATE TABLE ConfigImageFilterTable (
    fkConfigID  INTEGER,                         -- Config.PKConfigID
    SearchQuery TEXT,
    Component   TEXT,
    System      TEXT,
    Branche     TEXT
);

CREATE TABLE ConfigPublicationFilterTable (
    fkConfigID  INTEGER,                         -- Config.PKConfigID
    SearchQuery TEXT,
    Component   TEXT,
    System      TEXT,
    Branche     TEXT,
    Type        TEXT,
    Language    TEXT
);

-- read by GetDefaultConfiguration (PKConfigID 1): all four features on, English user
-- interface, internal viewers, splash screen and USB warning shown, licence not yet accepted.
-- fkDownloadRefreshRateID 2 = the weekly interval (UpdaterDB.Intervals ID 2), the same
-- interval General_Configuration starts with.
INSERT INTO Config (PKConfigID, SplashScreen, FeatureImage, FeaturePublication,
                    FeatureCollection, FeatureConverter, GUILanguage, fkDownloadRefreshRateID,
                    ImageStandardViewer, PublicationStandardViewer, AcceptLicenseAgreement,
                    ShowSplashScreenUSBWarning)
VALUES (1, 1, 1, 1, 1, 1, 'en', 2, 'internal', 'internal', 0, 1);

-- read by GetActivatedPublicationLanguages: English publications are on (the settings view
-- falls back to "en" as well, catalogue PublicationLanguages.xaml.cs ActivatePublicationLanguage).
INSERT INTO ConfigPublicationLanguage (fkConfigID, CultureName) VALUES (1, 'en');
