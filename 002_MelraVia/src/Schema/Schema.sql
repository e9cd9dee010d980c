CREATE TABLE IF NOT EXISTS items (Id INTEGER PRIMARY KEY AUTOINCREMENT, Type INTEGER NOT NULL, LastUsage INTEGER NOT NULL);
CREATE TABLE IF NOT EXISTS players (Id INTEGER PRIMARY KEY AUTOINCREMENT, FirstName TEXT, LastName TEXT);
CREATE INDEX IF NOT EXISTS players_name ON players (LastName, FirstName);
CREATE TABLE IF NOT EXISTS events (Id INTEGER PRIMARY KEY AUTOINCREMENT, Title TEXT, Site TEXT, Date INTEGER, Rounds INTEGER);
CREATE TABLE IF NOT EXISTS games (Id INTEGER PRIMARY KEY REFERENCES items (Id) ON DELETE CASCADE, Game BLOB NOT NULL,
	WhiteId INTEGER, BlackId INTEGER, WhiteElo INTEGER, BlackElo INTEGER, EventId INTEGER, Round TEXT, Date INTEGER, Result INTEGER, ECO INTEGER, GameHash INTEGER);
CREATE INDEX IF NOT EXISTS games_gamehash ON games (GameHash);
CREATE TABLE IF NOT EXISTS positions (Id INTEGER PRIMARY KEY AUTOINCREMENT, Position BLOB NOT NULL, PosHash INTEGER NOT NULL);
CREATE INDEX IF NOT EXISTS positions_poshash ON positions (PosHash);
CREATE TABLE IF NOT EXISTS games_positions (GameId INTEGER NOT NULL REFERENCES games (Id) ON DELETE CASCADE, PositionId INTEGER NOT NULL, MoveNumber INTEGER NOT NULL);
CREATE UNIQUE INDEX IF NOT EXISTS games_positions_id ON games_positions (GameId, PositionId, MoveNumber);
CREATE INDEX IF NOT EXISTS games_positions_positionid ON games_positions (PositionId);
CREATE VIEW IF NOT EXISTS vgames AS SELECT G.Id AS id, E.Title AS event, E.Site AS site, W.FirstName AS whfirst, W.LastName AS whlast, B.FirstName AS blfirst, B.LastName AS bllast
	FROM games AS G JOIN events AS E ON E.Id = G.EventId JOIN players AS W ON W.Id = G.WhiteId JOIN players AS B ON B.Id = G.BlackId;
CREATE VIEW IF NOT EXISTS vpositions AS SELECT GP.GameId AS gameid, P.PosHash AS poshash, P.Position AS position
	FROM games_positions AS GP JOIN positions AS P ON P.Id = GP.PositionId;
