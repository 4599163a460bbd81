-- Save database schema: one row per device, the player record as JSON (see PlayerDataManager).
CREATE TABLE IF NOT EXISTS DBData (ID TEXT PRIMARY KEY, Data TEXT);
