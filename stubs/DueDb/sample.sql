-- Stands in for the data of the Due SQL Server database: the sample of the README run.
-- DueDbSetup.Create replaces {images} with the images folder beside the assembly.

-- VAT codes; Descrizione equals the shop's default tax class names.
INSERT INTO TabAliquoteIva (Codice, Descrizione, AliquotaIva) VALUES ('22', 'Standard', 22);
INSERT INTO TabAliquoteIva (Codice, Descrizione, AliquotaIva) VALUES ('10', 'Reduced rate', 10);

INSERT INTO TabProduttori (IdProduttore, Produttore, CodiceProduttore) VALUES (1, 'Acme', 'ACME');

-- Category 2 is the child of category 1.
INSERT INTO RecursiveCategories (Id, IdParent, Name, Description, PubblicaSuEcommerce, Ordine) VALUES (1, NULL, 'Abbigliamento', 'Tutto l''abbigliamento', 1, 1);
INSERT INTO RecursiveCategories (Id, IdParent, Name, Description, PubblicaSuEcommerce, Ordine) VALUES (2, 1, 'Magliette', 'Magliette e felpe', 1, 1);

-- Extra data (IdTipoTabella 1 = articles): definition 1 'Materiale', value 'Cotone' for article 1.
INSERT INTO TabDatiUlterioriDefinizioneDati (Id, IdTipoTabella, Ordine, DescrizioneCampo, TipoCampo) VALUES (1, 1, 1, 'Materiale', 1);
INSERT INTO TabDatiUlterioriDati (Id, IdRiferimento, IdTipoTabella, IdDefinizioneDatoUlteriore, ValoreText) VALUES (1, 1, 1, 1, 'Cotone');

-- Variant values: level 1 Colore, level 2 Taglia.
INSERT INTO TabAnagraficaVarianti (Id, Livello, Sigla, Descrizione) VALUES (1, 1, 'R', 'Rosso');
INSERT INTO TabAnagraficaVarianti (Id, Livello, Sigla, Descrizione) VALUES (2, 1, 'B', 'Blu');
INSERT INTO TabAnagraficaVarianti (Id, Livello, Sigla, Descrizione) VALUES (3, 2, 'S', 'S');
INSERT INTO TabAnagraficaVarianti (Id, Livello, Sigla, Descrizione) VALUES (4, 2, 'M', 'M');
INSERT INTO DecodificheNew (tabella, IdDecodifica, Descrizione) VALUES ('TabVariant1', '1', 'Rosso');
INSERT INTO DecodificheNew (tabella, IdDecodifica, Descrizione) VALUES ('TabVariant1', '2', 'Blu');

-- Article 1: simple product.
INSERT INTO TabArticoli (IdArticolo, Descrizione, DescrizioneWeb, ShortDescriptionWeb, Htmlcode1, Htmlcode2, CodiceArticolo, CodiceIva, Peso, IdProduttore, Immagine,
    VariantiAttive, IsOnline, Pubblicabile, WebRiferimento, QuantitaManuale, AggiornaGiacenze, Attivo, Acquisto, Vendita, Movimentato, Visibile,
    Tracciabilita, GiorniScadenza, Mutuabile, QuantitaRiservataPerNegoziFisici, GestioneLotti, FlagExport)
VALUES (1, 'Maglietta basic', 'Maglietta basic', 'Maglietta in cotone', '<p>Maglietta in cotone.</p>', '<p>Lavabile a 30 gradi.</p>', 'MAG-001', '22', 0.2, 1, '{images}/cover.png',
    NULL, 1, 1, '8000000000019', 0, 1, 1, 1, 1, 0, 1,
    0, 0, 0, 0, 0, 0);

-- Article 2: product with two active variant levels.
INSERT INTO TabArticoli (IdArticolo, Descrizione, DescrizioneWeb, ShortDescriptionWeb, Htmlcode1, CodiceArticolo, CodiceIva, Peso, IdProduttore,
    VariantiAttive, IsOnline, Pubblicabile, WebRiferimento, QuantitaManuale, AggiornaGiacenze, Attivo, Acquisto, Vendita, Movimentato, Visibile,
    Tracciabilita, GiorniScadenza, Mutuabile, QuantitaRiservataPerNegoziFisici, GestioneLotti, FlagExport)
VALUES (2, 'Felpa', 'Felpa', 'Felpa a colori e taglie', '<p>Felpa con cappuccio.</p>', 'FEL-002', '22', 0.5, 1,
    2, 1, 1, '8000000000026', 0, 1, 1, 1, 1, 0, 1,
    0, 0, 0, 0, 0, 0);

INSERT INTO TabBarcode (BarCode, IdArticolo, IdVariante1, IdVariante2, IdVariante3) VALUES ('8000000000019', 1, 0, 0, 0);
INSERT INTO TabBarcode (BarCode, IdArticolo, IdVariante1, IdVariante2, IdVariante3) VALUES ('8000000000026', 2, 0, 0, 0);
INSERT INTO TabBarcode (BarCode, IdArticolo, IdVariante1, IdVariante2, IdVariante3) VALUES ('8000000000033', 2, 1, 3, 0);
INSERT INTO TabBarcode (BarCode, IdArticolo, IdVariante1, IdVariante2, IdVariante3) VALUES ('8000000000040', 2, 2, 4, 0);

-- Default web price list 1. The price row's VAT code ('10') wins over article 1's ('22').
INSERT INTO TabPrezziVendita (IdListino, IdArticolo, IdVariante1, IdVariante2, IdVariante3, PrezzoVendita, Imponibile, Sconto1, Sconto2, CodiceIva) VALUES (1, 1, 0, 0, 0, 122, 100, 10, 5, '10');
INSERT INTO TabPrezziVendita (IdListino, IdArticolo, IdVariante1, IdVariante2, IdVariante3, PrezzoVendita, Imponibile) VALUES (1, 2, 0, 0, 0, 61, 50);
INSERT INTO TabPrezziVendita (IdListino, IdArticolo, IdVariante1, IdVariante2, IdVariante3, PrezzoVendita, Imponibile) VALUES (1, 2, 1, 3, 0, 61, 50);
INSERT INTO TabPrezziVendita (IdListino, IdArticolo, IdVariante1, IdVariante2, IdVariante3, PrezzoVendita, Imponibile) VALUES (1, 2, 2, 4, 0, 73.2, 60);

-- Stock in warehouses 1 and 2.
INSERT INTO TabGiacenze (IdGiacenza, IdMagazzino, Barcode, IdArticolo, Giacenza, Ordinato, Arrivato, Impegnato, Disponibile, ScortaMinima) VALUES (1, 1, '8000000000019', 1, 10, 3, 0, 2, 8, 0);
INSERT INTO TabGiacenze (IdGiacenza, IdMagazzino, Barcode, IdArticolo, Giacenza, Ordinato, Arrivato, Impegnato, Disponibile, ScortaMinima) VALUES (2, 2, '8000000000019', 1, 6, 1, 0, 0, 5, 0);
INSERT INTO TabGiacenze (IdGiacenza, IdMagazzino, Barcode, IdArticolo, Giacenza, Ordinato, Arrivato, Impegnato, Disponibile, ScortaMinima) VALUES (3, 1, '8000000000026', 2, 0, 0, 0, 0, 0, 0);
INSERT INTO TabGiacenze (IdGiacenza, IdMagazzino, Barcode, IdArticolo, Giacenza, Ordinato, Arrivato, Impegnato, Disponibile, ScortaMinima) VALUES (4, 1, '8000000000033', 2, 4, 1, 0, 0, 4, 0);
INSERT INTO TabGiacenze (IdGiacenza, IdMagazzino, Barcode, IdArticolo, Giacenza, Ordinato, Arrivato, Impegnato, Disponibile, ScortaMinima) VALUES (5, 2, '8000000000033', 2, 2, 0, 0, 0, 2, 0);
INSERT INTO TabGiacenze (IdGiacenza, IdMagazzino, Barcode, IdArticolo, Giacenza, Ordinato, Arrivato, Impegnato, Disponibile, ScortaMinima) VALUES (6, 1, '8000000000040', 2, 3, 0, 0, 1, 2, 0);
INSERT INTO TabGiacenze (IdGiacenza, IdMagazzino, Barcode, IdArticolo, Giacenza, Ordinato, Arrivato, Impegnato, Disponibile, ScortaMinima) VALUES (7, 2, '8000000000040', 2, 1, 0, 0, 0, 1, 0);

-- Base image of article 1 (variant ids -1) and the image of article 2's variation (1,3,0).
INSERT INTO TabImmaginiProdotti (IdImmagine, IdArticolo, IdVariante1, IdVariante2, IdVariante3, PercorsoImmagine) VALUES (1, 1, -1, -1, -1, '{images}/base.png');
INSERT INTO TabImmaginiProdotti (IdImmagine, IdArticolo, IdVariante1, IdVariante2, IdVariante3, PercorsoImmagine) VALUES (2, 2, 1, 3, 0, '{images}/variant.png');

INSERT INTO TabArticoliCorrelati (Id, IdArticolo, IdArticoloCorrelato, Ordinamento) VALUES (1, 1, 2, 1);

INSERT INTO TabProductsWebCategoriesAssociation (IdAssociation, IdArticolo, IdRecursiveCategory, Main) VALUES (1, 1, 2, 1);
INSERT INTO TabProductsWebCategoriesAssociation (IdAssociation, IdArticolo, IdRecursiveCategory, Main) VALUES (2, 1, 1, 0);
INSERT INTO TabProductsWebCategoriesAssociation (IdAssociation, IdArticolo, IdRecursiveCategory, Main) VALUES (3, 2, 2, 1);

INSERT INTO tabimpostazioni (descrizione, Valore) VALUES ('Varianti_LivelliAttivi', '2');
INSERT INTO tabimpostazioni (descrizione, Valore) VALUES ('Varianti_NomeLivello1', 'Colore');
INSERT INTO tabimpostazioni (descrizione, Valore) VALUES ('Varianti_NomeLivello2', 'Taglia');
INSERT INTO tabimpostazioni (descrizione, Valore) VALUES ('IdMagazzinoCorrente', '1');
