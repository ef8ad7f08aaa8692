-- A few suppliers, goods groups and types for the tests (added to a type database made from typedb.sql).
-- Pins and cable cores are kept in ConnectorPins / CableCores; TypeProperties holds only their count.
INSERT INTO Supplier (Name) VALUES ('ACME');
INSERT INTO Supplier (Name) VALUES ('Volta');
INSERT INTO GoodsGroup ([Group], Description) VALUES ('Relays', 'Relays and contactors');
INSERT INTO GoodsGroup ([Group], Description) VALUES ('Cables', 'Cables');
INSERT INTO Types (Type, Description, Supplier, GoodsGroup) VALUES ('R-100', 'Relay 24V', 1, 1);
INSERT INTO Types (Type, Description, Supplier, GoodsGroup) VALUES ('R-200', 'Relay 230V', 2, 1);
INSERT INTO Types (Type, Description, Supplier, GoodsGroup) VALUES ('C-3G15', 'Cable 3G1.5', 2, 2);
INSERT INTO TypeProperties (TypeCounter, TypePropertyID, TypeProperty) VALUES (1, 12000040, '18');
INSERT INTO TypeProperties (TypeCounter, TypePropertyID, TypeProperty) VALUES (1, 12000050, '90');
INSERT INTO TypeProperties (TypeCounter, TypePropertyID, TypeProperty) VALUES (1, 12001000, '2');
INSERT INTO ConnectorPins (TypeCounter, PinId, PinName) VALUES (1, 'A1', 'Coil+');
INSERT INTO ConnectorPins (TypeCounter, PinId, PinName) VALUES (1, 'A2', 'Coil-');
INSERT INTO TypeProperties (TypeCounter, TypePropertyID, TypeProperty) VALUES (2, 12000040, '22');
INSERT INTO TypeProperties (TypeCounter, TypePropertyID, TypeProperty) VALUES (2, 12499999, '1,2,');
INSERT INTO TypeProperties (TypeCounter, TypePropertyID, TypeProperty) VALUES (2, 12500000, '$5011;1,2;K1;relay;-K;10;20;30;coil');
INSERT INTO TypeProperties (TypeCounter, TypePropertyID, TypeProperty) VALUES (3, 12000210, '3');
INSERT INTO CableCores (TypeCounter, CoreCounter, Color, CrossSection) VALUES (3, '1', 'BN', '1.5');
INSERT INTO CableCores (TypeCounter, CoreCounter, Color, CrossSection) VALUES (3, '2', 'BU', '1.5');
INSERT INTO CableCores (TypeCounter, CoreCounter, Color, CrossSection) VALUES (3, '3', 'GNYE', '1.5');
