-- UpdaterDB.sqlite: application version, update settings and the state of the content,
-- collection and search-index (Solr) updates.
--
-- Flags are INTEGER 0/1 (read with .ToString().Equals("1")); dates are DateTime.Ticks (INTEGER,
-- read with new DateTime(long), 0 = never, so an update is due). The readers only look at
-- the rows with ID 1.

-- Update intervals: UpdaterDB/IntervalsTable. Read by GetAllUpdateIntervals (ORDER BY ID) and
-- GetInterval. The settings view (catalogue GeneralSettingsFilterViewModel) lists them in ID order,
-- labels each with Application.Current.TryFindResource(TranslationID) and selects the entry at
-- index Intervals_ID - 1, so the IDs must be 1, 2, 3 ... without gaps.
CREATE TABLE Intervals (
    ID            INTEGER PRIMARY KEY AUTOINCREMENT,
    TranslationID TEXT,                          -- resource key of the label
    Interval      INTEGER                        -- days; 0 = only on request
);

-- General settings and application version: UpdaterDB/GeneralConfigurationTable.
-- Read by GetGeneralUpdateConfiguration, IsAnApplicationUpdateAvailable,
-- GetCurrentApplicationVersion (all WHERE ID = 1).
CREATE TABLE General_Configuration (
    ID                             INTEGER PRIMARY KEY AUTOINCREMENT,
    isOn                           INTEGER NOT NULL DEFAULT 1,  -- General.IsActivate: automatic application update
    isManually                     INTEGER NOT NULL DEFAULT 0,  -- General.IsManually
    Intervals_ID                   INTEGER,                     -- Intervals.ID
    General_Interval               INTEGER,                     -- named in TableInfo only; nothing reads or writes it
    MajorVersion                   INTEGER NOT NULL DEFAULT 0,
    MinorVersion                   INTEGER NOT NULL DEFAULT 0,
    PatchVersion                   INTEGER NOT NULL DEFAULT 0,
    isApplikationUpdateAvailable   INTEGER NOT NULL DEFAULT 0,
    LastApplikationUpdateTry       INTEGER NOT NULL DEFAULT 0,  -- ticks
    LastFailedApplikationUpdateTry INTEGER NOT NULL DEFAULT 0   -- ticks
);

-- Content, collection and search-index update state: UpdaterDB/UpdateContentTable,
-- UpdateCollectionsTable, UpdateSolrTable (same columns). Read by
-- GetContentUpdateConfiguration / GetCollectionUpdateConfiguration / GetSolrUpdateConfiguration
-- (WHERE ID = 1), written by SQLiteAPI.Update*UpdateConfiguration.
CREATE TABLE Update_Content (
    ID                 INTEGER PRIMARY KEY AUTOINCREMENT,
    lastTry            INTEGER NOT NULL DEFAULT 0,  -- ticks
    lastSucessfullyTry INTEGER NOT NULL DEFAULT 0,  -- ticks (spelled so by the code)
    nextTry            INTEGER NOT NULL DEFAULT 0,  -- ticks
    lastUpdateState    TEXT,                        -- free text
    isAutoUpdating     INTEGER NOT NULL DEFAULT 1
);

CREATE TABLE Update_Collections (
    ID                 INTEGER PRIMARY KEY AUTOINCREMENT,
    lastTry            INTEGER NOT NULL DEFAULT 0,
    lastSucessfullyTry INTEGER NOT NULL DEFAULT 0,
    nextTry            INTEGER NOT NULL DEFAULT 0,
    lastUpdateState    TEXT,
    isAutoUpdating     INTEGER NOT NULL DEFAULT 1
);

CREATE TABLE Update_Solr (
    ID                 INTEGER PRIMARY KEY AUTOINCREMENT,
    lastTry            INTEGER NOT NULL DEFAULT 0,
    lastSucessfullyTry INTEGER NOT NULL DEFAULT 0,
    nextTry            INTEGER NOT NULL DEFAULT 0,
    lastUpdateState    TEXT,
    isAutoUpdating     INTEGER NOT NULL DEFAULT 1
);

-- read by GetAllUpdateIntervals / GetInterval. The keys are the ones the language dictionary
-- already carries for these words (catalogue Core/CurrentLanguage.cs WordForDaily -> "WordDaily",
-- WordForWeekly -> "WordWeekly", WordForMonthly -> "WordMonthly", WordForManually ->
-- "WordManually").
INSERT INTO Intervals (ID, TranslationID, Interval) VALUES (1, 'WordDaily',    1);
INSERT INTO Intervals (ID, TranslationID, Interval) VALUES (2, 'WordWeekly',   7);
INSERT INTO Intervals (ID, TranslationID, Interval) VALUES (3, 'WordMonthly', 30);
INSERT INTO Intervals (ID, TranslationID, Interval) VALUES (4, 'WordManually', 0);

-- read by GetGeneralUpdateConfiguration / GetCurrentApplicationVersion (ID 1): version 3.0.0,
-- automatic application update on, weekly interval, no update known yet, never tried.
INSERT INTO General_Configuration (ID, isOn, isManually, Intervals_ID, General_Interval,
                                   MajorVersion, MinorVersion, PatchVersion,
                                   isApplikationUpdateAvailable, LastApplikationUpdateTry,
                                   LastFailedApplikationUpdateTry)
VALUES (1, 1, 0, 2, NULL, 3, 0, 0, 0, 0, 0);

-- read by Get{Content,Collection,Solr}UpdateConfiguration (ID 1): never run (0 ticks, so the
-- first check finds an update due), automatic updating on, no state yet.
INSERT INTO Update_Content     (ID, lastTry, lastSucessfullyTry, nextTry, lastUpdateState, isAutoUpdating)
VALUES (1, 0, 0, 0, '', 1);
INSERT INTO Update_Collections (ID, lastTry, lastSucessfullyTry, nextTry, lastUpdateState, isAutoUpdating)
VALUES (1, 0, 0, 0, '', 1);
INSERT INTO Update_Solr        (ID, lastTry, lastSucessfullyTry, nextTry, lastUpdateState, isAutoUpdating)
VALUES (1, 0, 0, 0, '', 1);
