-- ConverterDB.sqlite: unit converter topics and their units.
--
-- Topic and unit display names come from the language dictionary, keyed by the topic/unit ID
-- (Converter Topic.Name / Unit.Name getters: TryFindResource(ID), falling back to the stored Name
-- while IsNameModified is 0). The stored Name is the plain English name.
--
-- Conversion (Converter Unit.ChangeValue): value in a unit = value in the master unit x
-- ConversionValue, so the master has 1. A ConversionValue of 0 switches to the fixed
-- temperature formulas, which Unit.cs picks by the four fixed unit IDs used below; the
-- temperature master (Celsius) has 0 as well.

-- Topic table: ConverterDB/TopicTable. Read by SelectTopic / SelectAllTopics
-- (ORDER BY UPPER(Name)).
CREATE TABLE Topic (
    TopicID        TEXT NOT NULL PRIMARY KEY,   -- GUID text
    Name           TEXT,
    DecimalPlaces  INTEGER NOT NULL DEFAULT 10, -- Convert.ToInt16 throws on NULL
    IsModified     INTEGER NOT NULL DEFAULT 0,
    IsNameModified INTEGER NOT NULL DEFAULT 0,
    Arrange        INTEGER NOT NULL DEFAULT 0   -- Topic.Order; Convert.ToInt16 throws on NULL
);

-- Unit table: ConverterDB/UnitTable. Read by SelectUnits (WHERE fkTopicID) / SelectUnit.
CREATE TABLE Unit (
    UnitID              TEXT NOT NULL PRIMARY KEY, -- GUID text
    fkTopicID           TEXT,                      -- Topic.TopicID
    Name                TEXT,
    Gauge               TEXT,                      -- symbol shown beside the value
    -- TEXT on purpose: written as ConversionValue.ToString(CultureInfo.InvariantCulture) and read
    -- with decimal.Parse(reader["ConversionValue"].ToString(), InvariantCulture). A REAL or
    -- NUMERIC column would come back as double/decimal and be printed with the current culture
    -- ("39,37" under de-DE) or in exponent form, which that parse misreads or rejects.
    ConversionValue     TEXT NOT NULL DEFAULT '0',
    ValueObject         TEXT,                      -- written by SQLiteAPI.UpdateUnit only; not read
    IsMaster            INTEGER NOT NULL DEFAULT 0,
    IsModified          INTEGER NOT NULL DEFAULT 0,
    IsNameModified      INTEGER NOT NULL DEFAULT 0,
    IsVisible           INTEGER NOT NULL DEFAULT 1,
    MasterToUnitFormula TEXT,                      -- informational; non-empty formulas make
    UnitToMasterFormula TEXT,                      -- Unit.CanEditConversionValue false
    Arrange             INTEGER NOT NULL DEFAULT 0 -- Unit.Order; Convert.ToInt16 throws on NULL
);

-- Topics (IDs are resource keys for the display names).
INSERT INTO Topic (TopicID, Name, DecimalPlaces, IsModified, IsNameModified, Arrange)
VALUES ('dad9eef7-aee8-4de5-a802-d240e3638bd8', 'Length',      10, 0, 0, 1);
INSERT INTO Topic (TopicID, Name, DecimalPlaces, IsModified, IsNameModified, Arrange)
VALUES ('72ee9fc2-3f94-4100-9a57-a2d1f918444e', 'Temperature', 10, 0, 0, 2);

-- Length: metre is the master (1); the others are how many of them make one metre.
INSERT INTO Unit (UnitID, fkTopicID, Name, Gauge, ConversionValue, IsMaster, IsModified, IsNameModified, IsVisible, MasterToUnitFormula, UnitToMasterFormula, Arrange)
VALUES ('4864d8b9-6fc1-4a9b-a779-623c1f9a9681', 'dad9eef7-aee8-4de5-a802-d240e3638bd8', 'Metre',      'm',  '1',          1, 0, 0, 1, '', '', 1);
INSERT INTO Unit (UnitID, fkTopicID, Name, Gauge, ConversionValue, IsMaster, IsModified, IsNameModified, IsVisible, MasterToUnitFormula, UnitToMasterFormula, Arrange)
VALUES ('64b4906b-7585-4c58-a897-9527a7eafb1f', 'dad9eef7-aee8-4de5-a802-d240e3638bd8', 'Centimetre', 'cm', '100',        0, 0, 0, 1, '', '', 2);
INSERT INTO Unit (UnitID, fkTopicID, Name, Gauge, ConversionValue, IsMaster, IsModified, IsNameModified, IsVisible, MasterToUnitFormula, UnitToMasterFormula, Arrange)
VALUES ('e81815bc-4c94-4ae4-a45c-c2030361f8ec', 'dad9eef7-aee8-4de5-a802-d240e3638bd8', 'Millimetre', 'mm', '1000',       0, 0, 0, 1, '', '', 3);
INSERT INTO Unit (UnitID, fkTopicID, Name, Gauge, ConversionValue, IsMaster, IsModified, IsNameModified, IsVisible, MasterToUnitFormula, UnitToMasterFormula, Arrange)
VALUES ('b5e6d39a-a60e-4831-b7a8-c523b6534262', 'dad9eef7-aee8-4de5-a802-d240e3638bd8', 'Kilometre',  'km', '0.001',      0, 0, 0, 1, '', '', 4);
INSERT INTO Unit (UnitID, fkTopicID, Name, Gauge, ConversionValue, IsMaster, IsModified, IsNameModified, IsVisible, MasterToUnitFormula, UnitToMasterFormula, Arrange)
VALUES ('6a49daad-785b-4408-af6a-71993e3e251b', 'dad9eef7-aee8-4de5-a802-d240e3638bd8', 'Inch',       'in', '39.3700787', 0, 0, 0, 1, '', '', 5);
INSERT INTO Unit (UnitID, fkTopicID, Name, Gauge, ConversionValue, IsMaster, IsModified, IsNameModified, IsVisible, MasterToUnitFormula, UnitToMasterFormula, Arrange)
VALUES ('76fd224a-b382-4687-8a3e-173c06bbe0ad', 'dad9eef7-aee8-4de5-a802-d240e3638bd8', 'Foot',       'ft', '3.2808399',  0, 0, 0, 1, '', '', 6);

-- Temperature: every unit has ConversionValue 0 (fixed formulas). Celsius (new ID) is the
-- master; the other four IDs are the ones Converter Unit.cs ChangeValue special-cases.
INSERT INTO Unit (UnitID, fkTopicID, Name, Gauge, ConversionValue, IsMaster, IsModified, IsNameModified, IsVisible, MasterToUnitFormula, UnitToMasterFormula, Arrange)
VALUES ('49e402ce-fa88-41fd-923c-eb2c027bf9b7', '72ee9fc2-3f94-4100-9a57-a2d1f918444e', 'Celsius',    '°C',  '0', 1, 0, 0, 1, '°C', '°C', 1);
INSERT INTO Unit (UnitID, fkTopicID, Name, Gauge, ConversionValue, IsMaster, IsModified, IsNameModified, IsVisible, MasterToUnitFormula, UnitToMasterFormula, Arrange)
VALUES ('33f915c4-2411-4922-a3bb-bf4405caa16d', '72ee9fc2-3f94-4100-9a57-a2d1f918444e', 'Fahrenheit', '°F',  '0', 0, 0, 0, 1, '°C * 1.8 + 32', '(°F - 32) / 1.8', 2);
INSERT INTO Unit (UnitID, fkTopicID, Name, Gauge, ConversionValue, IsMaster, IsModified, IsNameModified, IsVisible, MasterToUnitFormula, UnitToMasterFormula, Arrange)
VALUES ('d7f7c38b-0e65-4119-80b7-1f95e4f2445c', '72ee9fc2-3f94-4100-9a57-a2d1f918444e', 'Kelvin',     'K',   '0', 0, 0, 0, 1, '°C + 273.15', 'K - 273.15', 3);
INSERT INTO Unit (UnitID, fkTopicID, Name, Gauge, ConversionValue, IsMaster, IsModified, IsNameModified, IsVisible, MasterToUnitFormula, UnitToMasterFormula, Arrange)
VALUES ('07a60cd1-a40f-425e-bb78-21b1442489b1', '72ee9fc2-3f94-4100-9a57-a2d1f918444e', 'Rankine',    '°R',  '0', 0, 0, 0, 1, '°C * 1.8 + 491.67', '(°R - 491.67) / 1.8', 4);
INSERT INTO Unit (UnitID, fkTopicID, Name, Gauge, ConversionValue, IsMaster, IsModified, IsNameModified, IsVisible, MasterToUnitFormula, UnitToMasterFormula, Arrange)
VALUES ('01b8f260-c833-4436-bca9-c90920b30390', '72ee9fc2-3f94-4100-9a57-a2d1f918444e', 'Réaumur',    '°Ré', '0', 0, 0, 0, 1, '°C * 0.8', '°Ré / 0.8', 5);
