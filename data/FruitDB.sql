-- The fruit shop's database (FruitDB). Tree names, ShopUpdate names and the Table unlock are the ones the
-- fruit scripts name; orders hold the tags/names the products carry (Apple: a whole apple; AC, MC, BC: cut
-- apple, mango and banana plates, which the cutter makes from main level 2, 7 and 18); N is an empty slot.
CREATE TABLE CurrentTable(MainLevel INTEGER, CurrentLevel INTEGER);
INSERT INTO CurrentTable VALUES(1,1);
CREATE TABLE LevelTable(LevelNo INTEGER PRIMARY KEY, LevelTime INTEGER, TargetCoins INTEGER, NoOfCus INTEGER, Stars INTEGER);
CREATE TABLE OrderManagementTable(LevelNo INTEGER, PatienceTime INTEGER, NoOfProducts INTEGER, Product1 TEXT, Product2 TEXT, Product3 TEXT);
INSERT INTO LevelTable VALUES
(1,105,15,3,0),
(2,105,25,3,0),
(3,105,25,3,0),
(4,105,25,3,0),
(5,105,25,3,0),
(6,120,35,4,0),
(7,120,40,4,0),
(8,120,40,4,0),
(9,120,40,4,0),
(10,120,65,4,0),
(11,135,80,5,0),
(12,135,75,5,0),
(13,135,80,5,0),
(14,135,75,5,0),
(15,135,80,5,0),
(16,150,95,6,0),
(17,150,100,6,0),
(18,150,115,6,0),
(19,150,115,6,0),
(20,150,115,6,0),
(21,165,120,7,0),
(22,165,125,7,0),
(23,165,130,7,0),
(24,165,120,7,0),
(25,165,165,7,0),
(26,180,190,8,0),
(27,180,190,8,0),
(28,180,190,8,0),
(29,180,190,8,0),
(30,180,190,8,0),
(31,195,230,9,0),
(32,195,230,9,0),
(33,195,230,9,0),
(34,195,230,9,0),
(35,195,230,9,0),
(36,210,245,10,0),
(37,210,240,10,0),
(38,210,240,10,0),
(39,210,245,10,0),
(40,210,240,10,0);
INSERT INTO OrderManagementTable VALUES
(1,45,1,'Apple','N','N'),(1,45,1,'Apple','N','N'),(1,45,1,'Apple','N','N'),
(2,45,1,'AC','N','N'),(2,45,1,'AC','N','N'),(2,45,1,'AC','N','N'),
(3,45,1,'AC','N','N'),(3,45,1,'AC','N','N'),(3,45,1,'AC','N','N'),
(4,45,1,'AC','N','N'),(4,45,1,'AC','N','N'),(4,45,1,'AC','N','N'),
(5,45,1,'AC','N','N'),(5,45,1,'AC','N','N'),(5,45,1,'AC','N','N'),
(6,45,1,'AC','N','N'),(6,45,1,'AC','N','N'),(6,45,1,'AC','N','N'),(6,45,1,'AC','N','N'),
(7,45,1,'MC','N','N'),(7,45,1,'AC','N','N'),(7,45,1,'MC','N','N'),(7,45,1,'AC','N','N'),
(8,45,1,'MC','N','N'),(8,45,1,'AC','N','N'),(8,45,1,'MC','N','N'),(8,45,1,'AC','N','N'),
(9,45,1,'MC','N','N'),(9,45,1,'AC','N','N'),(9,45,1,'MC','N','N'),(9,45,1,'AC','N','N'),
(10,45,1,'MC','N','N'),(10,60,2,'AC','MC','N'),(10,45,1,'AC','N','N'),(10,60,2,'MC','AC','N'),
(11,45,1,'MC','N','N'),(11,60,2,'AC','MC','N'),(11,45,1,'AC','N','N'),(11,60,2,'MC','AC','N'),(11,45,1,'MC','N','N'),
(12,45,1,'AC','N','N'),(12,60,2,'MC','AC','N'),(12,45,1,'MC','N','N'),(12,60,2,'AC','MC','N'),(12,45,1,'AC','N','N'),
(13,45,1,'MC','N','N'),(13,60,2,'AC','MC','N'),(13,45,1,'AC','N','N'),(13,60,2,'MC','AC','N'),(13,45,1,'MC','N','N'),
(14,45,1,'AC','N','N'),(14,60,2,'MC','AC','N'),(14,45,1,'MC','N','N'),(14,60,2,'AC','MC','N'),(14,45,1,'AC','N','N'),
(15,45,1,'MC','N','N'),(15,60,2,'AC','MC','N'),(15,45,1,'AC','N','N'),(15,60,2,'MC','AC','N'),(15,45,1,'MC','N','N'),
(16,45,1,'AC','N','N'),(16,60,2,'MC','AC','N'),(16,45,1,'MC','N','N'),(16,60,2,'AC','MC','N'),(16,45,1,'AC','N','N'),(16,60,2,'MC','AC','N'),
(17,45,1,'MC','N','N'),(17,60,2,'AC','MC','N'),(17,45,1,'AC','N','N'),(17,60,2,'MC','AC','N'),(17,45,1,'MC','N','N'),(17,60,2,'AC','MC','N'),
(18,45,1,'AC','N','N'),(18,60,2,'MC','BC','N'),(18,45,1,'AC','N','N'),(18,60,2,'MC','BC','N'),(18,45,1,'AC','N','N'),(18,60,2,'MC','BC','N'),
(19,45,1,'AC','N','N'),(19,60,2,'MC','BC','N'),(19,45,1,'AC','N','N'),(19,60,2,'MC','BC','N'),(19,45,1,'AC','N','N'),(19,60,2,'MC','BC','N'),
(20,45,1,'AC','N','N'),(20,60,2,'MC','BC','N'),(20,45,1,'AC','N','N'),(20,60,2,'MC','BC','N'),(20,45,1,'AC','N','N'),(20,60,2,'MC','BC','N'),
(21,45,1,'AC','N','N'),(21,60,2,'MC','BC','N'),(21,45,1,'AC','N','N'),(21,60,2,'MC','BC','N'),(21,45,1,'AC','N','N'),(21,60,2,'MC','BC','N'),(21,45,1,'AC','N','N'),
(22,45,1,'MC','N','N'),(22,60,2,'BC','AC','N'),(22,45,1,'MC','N','N'),(22,60,2,'BC','AC','N'),(22,45,1,'MC','N','N'),(22,60,2,'BC','AC','N'),(22,45,1,'MC','N','N'),
(23,45,1,'BC','N','N'),(23,60,2,'AC','MC','N'),(23,45,1,'BC','N','N'),(23,60,2,'AC','MC','N'),(23,45,1,'BC','N','N'),(23,60,2,'AC','MC','N'),(23,45,1,'BC','N','N'),
(24,45,1,'AC','N','N'),(24,60,2,'MC','BC','N'),(24,45,1,'AC','N','N'),(24,60,2,'MC','BC','N'),(24,45,1,'AC','N','N'),(24,60,2,'MC','BC','N'),(24,45,1,'AC','N','N'),
(25,45,1,'MC','N','N'),(25,60,2,'BC','AC','N'),(25,75,3,'MC','BC','AC'),(25,45,1,'MC','N','N'),(25,60,2,'BC','AC','N'),(25,75,3,'MC','BC','AC'),(25,45,1,'MC','N','N'),
(26,45,1,'BC','N','N'),(26,60,2,'AC','MC','N'),(26,75,3,'BC','AC','MC'),(26,45,1,'BC','N','N'),(26,60,2,'AC','MC','N'),(26,75,3,'BC','AC','MC'),(26,45,1,'BC','N','N'),(26,60,2,'AC','MC','N'),
(27,45,1,'BC','N','N'),(27,60,2,'AC','MC','N'),(27,75,3,'BC','AC','MC'),(27,45,1,'BC','N','N'),(27,60,2,'AC','MC','N'),(27,75,3,'BC','AC','MC'),(27,45,1,'BC','N','N'),(27,60,2,'AC','MC','N'),
(28,45,1,'BC','N','N'),(28,60,2,'AC','MC','N'),(28,75,3,'BC','AC','MC'),(28,45,1,'BC','N','N'),(28,60,2,'AC','MC','N'),(28,75,3,'BC','AC','MC'),(28,45,1,'BC','N','N'),(28,60,2,'AC','MC','N'),
(29,45,1,'BC','N','N'),(29,60,2,'AC','MC','N'),(29,75,3,'BC','AC','MC'),(29,45,1,'BC','N','N'),(29,60,2,'AC','MC','N'),(29,75,3,'BC','AC','MC'),(29,45,1,'BC','N','N'),(29,60,2,'AC','MC','N'),
(30,45,1,'BC','N','N'),(30,60,2,'AC','MC','N'),(30,75,3,'BC','AC','MC'),(30,45,1,'BC','N','N'),(30,60,2,'AC','MC','N'),(30,75,3,'BC','AC','MC'),(30,45,1,'BC','N','N'),(30,60,2,'AC','MC','N'),
(31,45,1,'BC','N','N'),(31,60,2,'AC','MC','N'),(31,75,3,'BC','AC','MC'),(31,45,1,'BC','N','N'),(31,60,2,'AC','MC','N'),(31,75,3,'BC','AC','MC'),(31,45,1,'BC','N','N'),(31,60,2,'AC','MC','N'),(31,75,3,'BC','AC','MC'),
(32,45,1,'BC','N','N'),(32,60,2,'AC','MC','N'),(32,75,3,'BC','AC','MC'),(32,45,1,'BC','N','N'),(32,60,2,'AC','MC','N'),(32,75,3,'BC','AC','MC'),(32,45,1,'BC','N','N'),(32,60,2,'AC','MC','N'),(32,75,3,'BC','AC','MC'),
(33,45,1,'BC','N','N'),(33,60,2,'AC','MC','N'),(33,75,3,'BC','AC','MC'),(33,45,1,'BC','N','N'),(33,60,2,'AC','MC','N'),(33,75,3,'BC','AC','MC'),(33,45,1,'BC','N','N'),(33,60,2,'AC','MC','N'),(33,75,3,'BC','AC','MC'),
(34,45,1,'BC','N','N'),(34,60,2,'AC','MC','N'),(34,75,3,'BC','AC','MC'),(34,45,1,'BC','N','N'),(34,60,2,'AC','MC','N'),(34,75,3,'BC','AC','MC'),(34,45,1,'BC','N','N'),(34,60,2,'AC','MC','N'),(34,75,3,'BC','AC','MC'),
(35,45,1,'BC','N','N'),(35,60,2,'AC','MC','N'),(35,75,3,'BC','AC','MC'),(35,45,1,'BC','N','N'),(35,60,2,'AC','MC','N'),(35,75,3,'BC','AC','MC'),(35,45,1,'BC','N','N'),(35,60,2,'AC','MC','N'),(35,75,3,'BC','AC','MC'),
(36,45,1,'BC','N','N'),(36,60,2,'AC','MC','N'),(36,75,3,'BC','AC','MC'),(36,45,1,'BC','N','N'),(36,60,2,'AC','MC','N'),(36,75,3,'BC','AC','MC'),(36,45,1,'BC','N','N'),(36,60,2,'AC','MC','N'),(36,75,3,'BC','AC','MC'),(36,45,1,'BC','N','N'),
(37,45,1,'AC','N','N'),(37,60,2,'MC','BC','N'),(37,75,3,'AC','MC','BC'),(37,45,1,'AC','N','N'),(37,60,2,'MC','BC','N'),(37,75,3,'AC','MC','BC'),(37,45,1,'AC','N','N'),(37,60,2,'MC','BC','N'),(37,75,3,'AC','MC','BC'),(37,45,1,'AC','N','N'),
(38,45,1,'MC','N','N'),(38,60,2,'BC','AC','N'),(38,75,3,'MC','BC','AC'),(38,45,1,'MC','N','N'),(38,60,2,'BC','AC','N'),(38,75,3,'MC','BC','AC'),(38,45,1,'MC','N','N'),(38,60,2,'BC','AC','N'),(38,75,3,'MC','BC','AC'),(38,45,1,'MC','N','N'),
(39,45,1,'BC','N','N'),(39,60,2,'AC','MC','N'),(39,75,3,'BC','AC','MC'),(39,45,1,'BC','N','N'),(39,60,2,'AC','MC','N'),(39,75,3,'BC','AC','MC'),(39,45,1,'BC','N','N'),(39,60,2,'AC','MC','N'),(39,75,3,'BC','AC','MC'),(39,45,1,'BC','N','N'),
(40,45,1,'AC','N','N'),(40,60,2,'MC','BC','N'),(40,75,3,'AC','MC','BC'),(40,45,1,'AC','N','N'),(40,60,2,'MC','BC','N'),(40,75,3,'AC','MC','BC'),(40,45,1,'AC','N','N'),(40,60,2,'MC','BC','N'),(40,75,3,'AC','MC','BC'),(40,45,1,'AC','N','N');
-- Upgrades: Unlock is the main level from which an upgrade is offered; State 0..3.
CREATE TABLE ShopUpdate(Name TEXT, State INTEGER, Unlock INTEGER);
INSERT INTO ShopUpdate VALUES('AppleTree',0,2),('TPlacing',0,2),('CuttingPlate',0,3),('SaladBowls',0,4),('GrapesTree',0,5),('MangoTree',0,7),('BerrysTree',0,8),('JuiceMachine',0,10),('JuiceGlass',0,10),('BqSticks',0,12),('BqGrills',0,12),('BqPlates',0,12),('CakeMachine',0,15),('BananaTree',0,18),('WaterBottle',0,20);
-- Upgrade costs per state (Coins, Gems) and the price of the sold products (Price).
CREATE TABLE ItemDetails(ItemName TEXT, Status INTEGER, Coins INTEGER, Gems INTEGER, Price INTEGER);
INSERT INTO ItemDetails VALUES
('AppleTree',0,50,0,0),('AppleTree',1,150,1,0),('AppleTree',2,300,2,0),
('TPlacing',0,50,0,0),('TPlacing',1,150,1,0),('TPlacing',2,300,2,0),
('CuttingPlate',0,50,0,0),('CuttingPlate',1,150,1,0),('CuttingPlate',2,300,2,0),
('SaladBowls',0,50,0,0),('SaladBowls',1,150,1,0),('SaladBowls',2,300,2,0),
('GrapesTree',0,50,0,0),('GrapesTree',1,150,1,0),('GrapesTree',2,300,2,0),
('MangoTree',0,50,0,0),('MangoTree',1,150,1,0),('MangoTree',2,300,2,0),
('BerrysTree',0,50,0,0),('BerrysTree',1,150,1,0),('BerrysTree',2,300,2,0),
('JuiceMachine',0,50,0,0),('JuiceMachine',1,150,1,0),('JuiceMachine',2,300,2,0),
('JuiceGlass',0,50,0,0),('JuiceGlass',1,150,1,0),('JuiceGlass',2,300,2,0),
('BqSticks',0,50,0,0),('BqSticks',1,150,1,0),('BqSticks',2,300,2,0),
('BqGrills',0,50,0,0),('BqGrills',1,150,1,0),('BqGrills',2,300,2,0),
('BqPlates',0,50,0,0),('BqPlates',1,150,1,0),('BqPlates',2,300,2,0),
('CakeMachine',0,50,0,0),('CakeMachine',1,150,1,0),('CakeMachine',2,300,2,0),
('BananaTree',0,50,0,0),('BananaTree',1,150,1,0),('BananaTree',2,300,2,0),
('WaterBottle',0,50,0,0),('WaterBottle',1,150,1,0),('WaterBottle',2,300,2,0),
('Apple',0,0,0,8),('AC',0,0,0,12),('MC',0,0,0,16),('BC',0,0,0,20);
CREATE TABLE Items(ItemName TEXT, Status INTEGER, Unlock INTEGER);
INSERT INTO Items VALUES('SaladBowls',0,0),('CuttingPlate',0,0),('JuiceMachine',0,0),('JuiceGlass',0,0),('BqSticks',0,0),('BqGrills',0,0),('BqPlates',0,0),('CakeMachine',0,0),('WaterBottle',0,0),('Apple',0,1),('AC',0,1),('MC',0,1),('BC',0,1);
CREATE TABLE Unlock(ItemName TEXT, NoOfUnlocked INTEGER);
INSERT INTO Unlock VALUES('Table',1);
-- Trees: Status 0 is an empty tree, above 0 a growing one ripe at TargetDate; Unlock 1 shows the tree.
CREATE TABLE Trees(TreeName TEXT, Id INTEGER, Status INTEGER, TargetDate TEXT, Unlock INTEGER);
INSERT INTO Trees VALUES('Apple',0,0,'',1),('Apple',1,0,'',0),('Apple',2,0,'',0),('Apple',3,0,'',0),('Mango',0,0,'',0),('Mango',1,0,'',0),('Mango',2,0,'',0),('Mango',3,0,'',0),('Grape',0,0,'',0),('Grape',1,0,'',0),('Grape',2,0,'',0),('Grape',3,0,'',0),('Banana',0,0,'',0),('Banana',1,0,'',0),('Banana',2,0,'',0),('Banana',3,0,'',0),('Berrys',0,0,'',0),('Berrys',1,0,'',0),('Berrys',2,0,'',0),('Berrys',3,0,'',0);
