-- The save the game copies to <persistentDataPath>/hylm/savedata.db on a first start: the tables and
-- columns SaveData's SQL uses, and the one Account row it reads. The build makes savedata.db from it.
CREATE TABLE Account(
	Coin INTEGER, Diamond INTEGER, AccountLV INTEGER, Power INTEGER,
	PowerRecoverTime TEXT, PowerRecoverBeginTime TEXT, LoginDate TEXT, NickName TEXT, UID TEXT,
	FreeMopUpCount INTEGER, Team TEXT, Rank TEXT, Guide TEXT, Action TEXT, IsAIBattling INTEGER,
	cdk_uid TEXT, AccountID TEXT, TeamRedPoint INTEGER, HighestRank INTEGER);
INSERT INTO Account VALUES(0, 0, 1, 0, '0', '0', '0', '', '', 0, '0,0,0,0,0,0,0,0,0', '1,0', '0,0,0,1,0', '{}', 0, '', '', 0, 1);
CREATE TABLE Hero(ID INTEGER, Lv INTEGER, Step INTEGER);
CREATE TABLE Equip(ID INTEGER, Lv INTEGER, Step INTEGER, Host INTEGER DEFAULT 0, HostPos INTEGER DEFAULT 0);
CREATE TABLE EquipPiece(ID INTEGER, Count INTEGER);
CREATE TABLE Train(ID INTEGER, HeroID INTEGER, TrainTime TEXT, TargetLv INTEGER, MonsterID INTEGER);
CREATE TABLE Chapter(ID INTEGER, BoxRewardStat INTEGER);
CREATE TABLE Level(ID INTEGER, Star INTEGER, ChallengeTimes INTEGER DEFAULT 0);
CREATE TABLE PayStrList(OrderIDStr TEXT, PropID TEXT, Count INTEGER);
