-- AssetDB.sqlite: publications and images (assets), their document versions, and the
-- user's collections of them.
--
-- Tables only: assets arrive with content updates (SQLiteAPI.InsertAssetIncludeLatestDocument,
-- UpdateAsset, ChangeAssetPublishedState ...), collections are made by the user.
--
-- Conventions used by the code (SQLite: SQLiteQueries, SQLiteDataBase.cs):
--  * every value is bound as text; INTEGER columns turn "1", "0", "637..." into numbers;
--  * flags are 0/1 and read with .ToString().Equals("1"), so they are INTEGER, never BOOLEAN
--    (System.Data.SQLite would hand back a bool whose text is "True");
--  * dates are DateTime.Ticks (INTEGER), read with new DateTime(long);
--  * sizes are bytes (INTEGER);
--  * DocumentID, CollectionAsset.ID and CollectionDocument.ID come from
--    InsertWithReturnOfLastRowID, so they are INTEGER PRIMARY KEY AUTOINCREMENT (no reuse of an
--    ID that Asset.LatestFile/LastDownloadedFile or CollectionDocument.DocumentID still holds).
-- Column names are unique across the tables that the readers join with SELECT * and unqualified
-- names (IsPublished, IsExistADocumentUpdate, OrderNumber only exist where they are listed).

-- Asset table: AssetDB/AssetTable (TableInfo, InsertQuery) and SQLiteAPI Update*/Mark* methods.
-- Read by SelectAll*Images/Publications, SelectAsset, ExistsAn*Update, Get*FeatureSize,
-- GetTotalLanguageSize, GetAvailableLanguages, GetPublishedPublicationLanguages ...
CREATE TABLE Asset (
    AssetID                TEXT NOT NULL PRIMARY KEY,  -- content ID, kept as text
    Title                  TEXT,
    Description            TEXT,
    IsAImage               INTEGER NOT NULL DEFAULT 0,
    IsAPublication         INTEGER NOT NULL DEFAULT 0,
    PublicationNumber      TEXT,
    PublicationID          TEXT,
    IdentificationID       TEXT,                      -- e.g. 25_12_350_de (GetAvailableLanguages)
    PublicationType        TEXT,
    Language               TEXT,                      -- culture code, e.g. de / de-AT
    LastPublishingDate     INTEGER,                   -- ticks
    LastDownloadDate       INTEGER,                   -- ticks, 0 = reset (MarkAsResetAssetLastDownloadDate)
    -- the insert does not write the three flags below: a new asset is not downloaded, has no
    -- pending document update, and is published (it came with the current content; content
    -- updates then use ResetPublishedStateForAllAssets / ChangeAssetPublishedState)
    IsDownloaded           INTEGER NOT NULL DEFAULT 0,  -- read with IsDownloaded = 0 (not-downloaded lists)
    IsExistADocumentUpdate INTEGER NOT NULL DEFAULT 0,
    IsPublished            INTEGER NOT NULL DEFAULT 1,
    Url                    TEXT,                      -- download link, Document.Backlink
    LastDownloadedFile     INTEGER,                   -- Document.DocumentID of the downloaded file
    LatestFile             INTEGER,                   -- Document.DocumentID of the newest file
    CurrentFileSize        INTEGER,                   -- bytes
    AkamaiFileSize         INTEGER                    -- bytes, size on the download server
);

-- Document versions of an asset: AssetDB/DocumentTable. Inserted with
-- InsertWithReturnOfLastRowID; the returned ID becomes Asset.LatestFile.
CREATE TABLE Document (
    DocumentID      INTEGER PRIMARY KEY AUTOINCREMENT,
    FileName        TEXT,
    SizeInByte      INTEGER,
    Password        TEXT,
    AssignedAssetID TEXT,                             -- Asset.AssetID
    ExistsAnUpdate  INTEGER NOT NULL DEFAULT 0        -- set by FlagAssetDocumentWithExistNewVersion
);

-- User collections: AssetDB/CollectionTable. CollectionID is given by the program.
CREATE TABLE Collection (
    CollectionID   TEXT NOT NULL PRIMARY KEY,
    Name           TEXT,
    Description    TEXT,
    CreationDate   INTEGER,                           -- ticks
    LastUpdateDate INTEGER,                           -- ticks
    Language       TEXT,                              -- language code, 'mixed' or 'none'
    Type           TEXT                               -- CollectionType enum name (Type.ToString())
);

-- Copy of an asset as it was put into a collection: AssetDB/CollectionAsset.
-- Inserted with InsertWithReturnOfLastRowID; the ID becomes CollectionDocument.CollectionAssetID.
CREATE TABLE CollectionAsset (
    ID                INTEGER PRIMARY KEY AUTOINCREMENT,
    AssetID           TEXT,                           -- Asset.AssetID
    Title             TEXT,
    Description       TEXT,
    IsAImage          INTEGER NOT NULL DEFAULT 0,
    IsAPublication    INTEGER NOT NULL DEFAULT 0,
    PublicationTyp    TEXT,                           -- spelled so by TableInfo and the readers
    PublicationNumber TEXT,
    PublicationID     TEXT,
    IdentificationID  TEXT,
    Language          TEXT,
    PublishingDate    INTEGER,                        -- ticks
    -- read by SearchForAllCollectionAssetsIncludeDocument but never written by the code:
    -- a collection asset counts as published
    IsPublished       INTEGER NOT NULL DEFAULT 1,
    OrderNumber       INTEGER                         -- ORDER BY OrderNumber
);

-- Link collection -> collection asset -> document version: AssetDB/CollectionDocumentTable.
CREATE TABLE CollectionDocument (
    ID                INTEGER PRIMARY KEY AUTOINCREMENT,
    CollectionID      TEXT,                           -- Collection.CollectionID
    DocumentID        INTEGER,                        -- Document.DocumentID
    CollectionAssetID INTEGER                         -- CollectionAsset.ID
);
