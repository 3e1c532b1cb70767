-- Stands in for the parts of the Due SQL Server database that the connector's EF model does not
-- hold. Runs after Database.EnsureCreated().

-- Settings read by WooCommerceContext (SELECT Valore FROM tabimpostazioni WHERE descrizione = ...).
CREATE TABLE tabimpostazioni (descrizione TEXT, Valore TEXT);

-- Extra-data values of the articles (IdTipoTabella 1).
CREATE VIEW vProductAttributeValue AS
    SELECT IdRiferimento AS idProdotto, IdDefinizioneDatoUlteriore, ValoreText
    FROM TabDatiUlterioriDati
    WHERE IdTipoTabella = 1;

-- Decoded descriptions (e.g. tabella 'TabVariant1', IdDecodifica = the variant id as text).
CREATE TABLE DecodificheNew (tabella TEXT, IdDecodifica TEXT, Descrizione TEXT);
