-- Schema and seed data of the IPO bid entry site (SQLite). The start command and the tests
-- build a fresh database from this file. Dates of the offers are relative to today.
-- Amounts are in rupees; dates are 'yyyy-MM-dd HH:mm:ss' text in local time.
-- Decimal columns are declared DOUBLE, not REAL: Mono.Data.Sqlite reads a REAL column as a single-precision float.

-- Users of the site. A client user's sUserId and sGroupId are its client id and group.
CREATE TABLE tblUsers (sUserId TEXT PRIMARY KEY, sGroupId TEXT NOT NULL, sUserCode TEXT, sGroupCode TEXT,
    sUserName TEXT, bIsAdmin INTEGER NOT NULL DEFAULT 0, sOCToken TEXT);
CREATE TABLE tblUserACL (sUserId TEXT NOT NULL, nActivityId INTEGER NOT NULL);
CREATE TABLE tblSessions (sSessionId TEXT PRIMARY KEY, sUserId TEXT, sGroupId TEXT, dtCreated TEXT);
CREATE TABLE tblMessages (sMsgCode TEXT PRIMARY KEY, sMsgText TEXT NOT NULL);
CREATE TABLE tblGroups (sGroupId TEXT PRIMARY KEY, sGroupName TEXT);

-- Masters.
CREATE TABLE tblRegistrars (nRegistrarID INTEGER PRIMARY KEY, sRegistrarName TEXT, sShortName TEXT);
CREATE TABLE tblCustodians (sCustodianCode TEXT PRIMARY KEY, sCustodianName TEXT);
-- Exchange codes of a client type; sBSEOFSCode is the BSE code for offers for sale.
CREATE TABLE tblClientTypes (sClientTypeCode TEXT PRIMARY KEY, sClientTypeName TEXT NOT NULL,
    sNSECode TEXT, sBSECode TEXT, sBSEOFSCode TEXT);
-- Banks a cheque is drawn on.
CREATE TABLE tblBanks (sBankId TEXT PRIMARY KEY, sBankName TEXT NOT NULL, bActive INTEGER NOT NULL DEFAULT 1);
-- ASBA (self-certified syndicate) banks and their locations.
CREATE TABLE tblASBABanks (sBankId TEXT PRIMARY KEY, sBankName TEXT NOT NULL);
CREATE TABLE tblASBALocations (sBankId TEXT NOT NULL, sLocationCode TEXT NOT NULL, sLocationName TEXT NOT NULL);

-- Offers. nOfferType 1 IPO, 2 FPO, 3 OFS; nIPOType 1 book building, 2 fixed price.
CREATE TABLE tblIPOMaster (sIPOCode TEXT PRIMARY KEY, sIPOName TEXT NOT NULL, nOfferType INTEGER NOT NULL,
    nIPOType INTEGER NOT NULL, nRegistrarID INTEGER, sRatingAgency TEXT NOT NULL DEFAULT '', sIPORating TEXT NOT NULL DEFAULT '',
    dFaceValue DOUBLE, dTickSize DOUBLE, nMarketLotQty INTEGER, nMinLotQty INTEGER);
-- nExchangeID 1 NSE, 3 BSE.
CREATE TABLE tblIPOExchange (sIPOCode TEXT NOT NULL, nExchangeID INTEGER NOT NULL, sExchangeCode TEXT NOT NULL);
-- One row an investor category of an offer: 1 retail, 2 NIB, 3 QIB, 4 employee, 99 non-custodian.
-- Flags: sMarginFlag/sDiscountFlag '1' = percentage; bManual/bCutOff/bPartial the bid types allowed;
-- nModifyFlag/nModifyQtyFlag/nModifyPriceFlag as ModificationStatus (0 none, 1 price only, 2 quantity only);
-- nDisclosed*Flag 1 shows that figure of an offer for sale as "Non-Disclosed".
CREATE TABLE tblIPOCategory (sIPOCode TEXT NOT NULL, nAppCategoryCode INTEGER NOT NULL, sAppShortDesc TEXT NOT NULL,
    dFloorPrice DOUBLE, dCapPrice DOUBLE, dtStartDate TEXT, dtEndDate TEXT,
    sMarginFlag TEXT, dMargin DOUBLE, sDiscountFlag TEXT, dDiscount DOUBLE,
    dMinAmount DOUBLE, dMaxAmount DOUBLE, nMaxBidQty INTEGER, dPartialPrice DOUBLE,
    bManual INTEGER, bCutOff INTEGER, bPartial INTEGER,
    nModifyFlag INTEGER, nModifyQtyFlag INTEGER, nModifyPriceFlag INTEGER,
    nDisclosedMaxAmtFlag INTEGER DEFAULT 0, nDisclosedMinAmtFlag INTEGER DEFAULT 0,
    nDisclosedFloorFlag INTEGER DEFAULT 0, nDisclosedCapFlag INTEGER DEFAULT 0,
    PRIMARY KEY (sIPOCode, nAppCategoryCode));
-- Client types allowed in a category of an offer; bDefault marks the one preselected.
CREATE TABLE tblIPOClientTypeMap (sIPOCode TEXT NOT NULL, nAppCategoryCode INTEGER NOT NULL,
    sClientTypeCode TEXT NOT NULL, bDefault INTEGER NOT NULL DEFAULT 0);

-- Registered clients.
CREATE TABLE tblClients (sClientId TEXT NOT NULL, sGroupId TEXT NOT NULL, sFirstName TEXT, sLastName TEXT,
    sPAN TEXT, sAddress1 TEXT, sBrokerCode TEXT, sSubBrokerCode TEXT, sCustodianCode TEXT NOT NULL DEFAULT '',
    sClientType TEXT, bActive INTEGER NOT NULL DEFAULT 1, dIPOBalance DOUBLE NOT NULL DEFAULT 0,
    PRIMARY KEY (sClientId, sGroupId));
-- nProductType as ProductType (1 IPO).
CREATE TABLE tblClientProducts (sClientId TEXT NOT NULL, sGroupId TEXT NOT NULL, nProductType INTEGER NOT NULL);
-- sBeneficiaryId is the full 16 characters: the 8-character DP id and the client's id at the DP.
CREATE TABLE tblClientBeneficiary (sClientId TEXT NOT NULL, sGroupId TEXT NOT NULL, sDPId TEXT NOT NULL,
    sDPName TEXT NOT NULL, sBeneficiaryId TEXT NOT NULL, sRemark TEXT NOT NULL DEFAULT '');
CREATE TABLE tblClientBankAccounts (sClientId TEXT NOT NULL, sGroupId TEXT NOT NULL, sBankId TEXT NOT NULL,
    sBankBranchCity TEXT, sAccountNo TEXT);
CREATE TABLE tblClientUCC (sClientId TEXT NOT NULL, sGroupId TEXT NOT NULL, sNSEUCC TEXT NOT NULL DEFAULT '',
    sBSEUCC TEXT NOT NULL DEFAULT '');

-- Bids: one row a revision of an application (revision 0 first). Walk-in bids (bManualClient 1) keep an
-- NSDL beneficiary as the 8 characters after its DP id, a CDSL one as all 16. nPreviousPaymentMode,
-- sPreviousPGRefNo and dPreviousMarginAmt: what the revised application had before this revision.
CREATE TABLE tblBids (nApplicationNo INTEGER NOT NULL, nRevisionNo INTEGER NOT NULL, sIPOCode TEXT NOT NULL,
    dtEntered TEXT, nBidMode INTEGER, bManualClient INTEGER, bExternalApplication INTEGER, sHdSearch TEXT,
    nBidType INTEGER, nPaymentMode INTEGER, nExchange INTEGER, sBidStatus TEXT,
    nQuantity1 INTEGER, dPrice1 DOUBLE, dDiscount1 DOUBLE, dPayableAmt1 DOUBLE,
    nQuantity2 INTEGER, dPrice2 DOUBLE, dDiscount2 DOUBLE, dPayableAmt2 DOUBLE,
    nQuantity3 INTEGER, dPrice3 DOUBLE, dDiscount3 DOUBLE, dPayableAmt3 DOUBLE,
    nTotalBids INTEGER, nBestBid INTEGER, dBestBidAmount DOUBLE, dMarginAmount DOUBLE, dPayableAmount DOUBLE, dBidAmount DOUBLE,
    sChequeNo TEXT, sMICRCode TEXT, sChequeBranch TEXT, dtChequeDate TEXT,
    sASBALocationCode TEXT, sASBALocationName TEXT, sASBABankCode TEXT, sASBABankName TEXT, sASBABranchName TEXT, sASBAAccountNo TEXT,
    sPGReferenceNo TEXT, sBidEnteredByClientId TEXT, sBidEnteredByGroupId TEXT,
    sClientId TEXT, sGroupId TEXT, sWAUserId TEXT, sBranchCode TEXT, sFirstName TEXT, sLastName TEXT,
    sClientType TEXT, nIPOCategoryCode INTEGER, sBrokerCode TEXT, sSubBrokerCode TEXT, sPAN TEXT, sAddress1 TEXT,
    sCustodianCode TEXT, sUCC TEXT, sDPId TEXT, sDPIdName TEXT, sBeneficiaryId TEXT, sDPRemark TEXT, bODINUser INTEGER,
    nPreviousPaymentMode INTEGER, sPreviousPGRefNo TEXT, dPreviousMarginAmt DOUBLE,
    PRIMARY KEY (nApplicationNo, nRevisionNo));

-- Seed data.
INSERT INTO tblGroups VALUES ('HO', 'Head Office');
INSERT INTO tblUsers VALUES ('ADMIN', 'HO', 'ADM01', 'HO', 'Back Office', 1, 'OCT-ADMIN');
INSERT INTO tblUsers VALUES ('C1001', 'HO', 'C1001', 'HO', 'Ravi Kumar', 0, 'OCT-C1001');
INSERT INTO tblUserACL VALUES ('ADMIN', 101);
INSERT INTO tblUserACL VALUES ('ADMIN', 102);

-- Messages of the page.
INSERT INTO tblMessages VALUES ('IPO11', 'The details could not be processed. Please try again later.');
INSERT INTO tblMessages VALUES ('IPO14', 'The IPO product is not enabled for this client, so a bid cannot be placed.');
INSERT INTO tblMessages VALUES ('IPO31', 'This application is pending for investor revision (PIR): only the depository and application details can be changed.');
INSERT INTO tblMessages VALUES ('IPO32', 'Please enter a valid Application No of 8 digits.');
INSERT INTO tblMessages VALUES ('IPO33', 'The client has no UCC for the exchanges, so an OFS bid cannot be placed.');
INSERT INTO tblMessages VALUES ('IPO35', 'The ASBA bank or location of this bid is no longer available. Please select them again.');
INSERT INTO tblMessages VALUES ('WA287', 'The client id is invalid or inactive.');

-- Masters.
INSERT INTO tblRegistrars VALUES (1, 'Link Intime India Pvt Ltd', 'LINKINTIME');
INSERT INTO tblRegistrars VALUES (2, 'KFin Technologies Ltd', 'KFINTECH');
INSERT INTO tblRegistrars VALUES (3, 'Bigshare Services Pvt Ltd', 'BIGSHARE');
INSERT INTO tblCustodians VALUES ('CITI', 'Citibank N.A. Custody Services');
INSERT INTO tblCustodians VALUES ('DBS', 'Deutsche Bank AG Custody');
INSERT INTO tblCustodians VALUES ('HSBC', 'HSBC Securities Services');
INSERT INTO tblCustodians VALUES ('SCB', 'Standard Chartered Bank Custody');
-- NRI has no BSE code ('' = none).
INSERT INTO tblClientTypes VALUES ('IND', 'Individual', 'IND', 'IND', 'IND');
INSERT INTO tblClientTypes VALUES ('HUF', 'Hindu Undivided Family', 'HUF', 'HUF', 'HUF');
INSERT INTO tblClientTypes VALUES ('CO', 'Corporate Body', 'CO', 'CO', 'CO');
INSERT INTO tblClientTypes VALUES ('NRI', 'Non Resident Indian', 'NRI', '', '');
INSERT INTO tblClientTypes VALUES ('MF', 'Mutual Fund', 'MF', 'MF', 'MF');
INSERT INTO tblClientTypes VALUES ('FII', 'Foreign Institutional Investor', 'FII', 'FII', 'FII');
INSERT INTO tblClientTypes VALUES ('EMP', 'EMPLOYEE', 'EMP', 'EMP', 'EMP');
INSERT INTO tblClientTypes VALUES ('TRS', 'Trust', 'TRS', 'TRS', 'TRS');
INSERT INTO tblBanks VALUES ('B001', 'HDFC Bank Ltd', 1);
INSERT INTO tblBanks VALUES ('B002', 'ICICI Bank Ltd', 1);
INSERT INTO tblBanks VALUES ('B003', 'State Bank of India', 1);
INSERT INTO tblBanks VALUES ('B004', 'Bank of Baroda', 1);
INSERT INTO tblBanks VALUES ('B005', 'Global Trust Bank', 0);
INSERT INTO tblASBABanks VALUES ('HDFC', 'HDFC Bank Ltd');
INSERT INTO tblASBABanks VALUES ('ICICI', 'ICICI Bank Ltd');
INSERT INTO tblASBABanks VALUES ('SBI', 'State Bank of India');
INSERT INTO tblASBABanks VALUES ('AXIS', 'Axis Bank Ltd');
INSERT INTO tblASBALocations VALUES ('HDFC', 'HDFC01', 'Mumbai');
INSERT INTO tblASBALocations VALUES ('HDFC', 'HDFC02', 'Delhi');
INSERT INTO tblASBALocations VALUES ('HDFC', 'HDFC03', 'Ahmedabad');
INSERT INTO tblASBALocations VALUES ('ICICI', 'ICICI01', 'Mumbai');
INSERT INTO tblASBALocations VALUES ('ICICI', 'ICICI02', 'Chennai');
INSERT INTO tblASBALocations VALUES ('SBI', 'SBI01', 'Pune');
INSERT INTO tblASBALocations VALUES ('SBI', 'SBI02', 'Kolkata');
INSERT INTO tblASBALocations VALUES ('AXIS', 'AXIS01', 'Mumbai');

-- Offers: ALPHAIPO a book-building IPO open today, BETAFIX a fixed-price IPO open today, GAMMAOFS an
-- offer for sale open today, DELTAFPO a book-building FPO that opens in a week.
INSERT INTO tblIPOMaster VALUES ('ALPHAIPO', 'Alpha Infra Ltd', 1, 1, 1, 'CRISIL', 'IPO Grade 4/5', 10, 1, 10, 1);
INSERT INTO tblIPOMaster VALUES ('BETAFIX', 'Beta Foods Ltd', 1, 2, 2, 'ICRA', 'IPO Grade 3/5', 10, 1, 100, 1);
INSERT INTO tblIPOMaster VALUES ('GAMMAOFS', 'Gamma Power Ltd - Offer for Sale', 3, 1, 3, '', '', 10, 1, 1, 1);
INSERT INTO tblIPOMaster VALUES ('DELTAFPO', 'Delta Steel Ltd - FPO', 2, 1, 1, 'CARE', 'IPO Grade 4/5', 10, 1, 35, 1);
INSERT INTO tblIPOExchange VALUES ('ALPHAIPO', 1, 'ALPHAINFRA');
INSERT INTO tblIPOExchange VALUES ('ALPHAIPO', 3, '544101');
INSERT INTO tblIPOExchange VALUES ('BETAFIX', 1, 'BETAFOODS');
INSERT INTO tblIPOExchange VALUES ('BETAFIX', 3, '544102');
INSERT INTO tblIPOExchange VALUES ('GAMMAOFS', 1, 'GAMMAPWR');
INSERT INTO tblIPOExchange VALUES ('GAMMAOFS', 3, '532123');
INSERT INTO tblIPOExchange VALUES ('DELTAFPO', 1, 'DELTASTEEL');
INSERT INTO tblIPOExchange VALUES ('DELTAFPO', 3, '500123');
INSERT INTO tblIPOCategory (sIPOCode, nAppCategoryCode, sAppShortDesc, dFloorPrice, dCapPrice, dtStartDate, dtEndDate, sMarginFlag, dMargin,
    sDiscountFlag, dDiscount, dMinAmount, dMaxAmount, nMaxBidQty, dPartialPrice, bManual, bCutOff, bPartial, nModifyFlag, nModifyQtyFlag, nModifyPriceFlag,
    nDisclosedMaxAmtFlag, nDisclosedMinAmtFlag, nDisclosedFloorFlag, nDisclosedCapFlag) VALUES
    ('ALPHAIPO', 1, 'Retail', 100, 110, datetime('now', 'localtime', 'start of day'), datetime('now', 'localtime', 'start of day', '+3 days', '+17 hours'),
        '1', 100, '1', 5, 0, 200000, 1810, 105, 1, 1, 1, 0, 1, 1, 0, 0, 0, 0),
    ('ALPHAIPO', 2, 'NIB', 100, 110, datetime('now', 'localtime', 'start of day'), datetime('now', 'localtime', 'start of day', '+3 days', '+17 hours'),
        '1', 100, '0', 0, 200001, 0, 100000, 0, 1, 0, 0, 0, 1, 1, 0, 0, 0, 0),
    ('ALPHAIPO', 3, 'QIB', 100, 110, datetime('now', 'localtime', 'start of day'), datetime('now', 'localtime', 'start of day', '+2 days', '+17 hours'),
        '1', 100, '0', 0, 200001, 0, 500000, 0, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0),
    ('ALPHAIPO', 4, 'Employee', 100, 110, datetime('now', 'localtime', 'start of day'), datetime('now', 'localtime', 'start of day', '+3 days', '+17 hours'),
        '1', 100, '0', 10, 0, 500000, 4540, 105, 1, 1, 1, 0, 1, 1, 0, 0, 0, 0),
    ('BETAFIX', 1, 'Retail', 50, 50, datetime('now', 'localtime', 'start of day'), datetime('now', 'localtime', 'start of day', '+2 days', '+17 hours'),
        '1', 100, '0', 0, 0, 200000, 4000, 0, 1, 0, 0, 0, 1, 0, 0, 0, 0, 0),
    ('BETAFIX', 2, 'NIB', 50, 50, datetime('now', 'localtime', 'start of day'), datetime('now', 'localtime', 'start of day', '+2 days', '+17 hours'),
        '1', 100, '0', 0, 200001, 0, 100000, 0, 1, 0, 0, 0, 1, 0, 0, 0, 0, 0),
    ('GAMMAOFS', 99, 'NonCustodian', 250, 300, datetime('now', 'localtime', 'start of day'), datetime('now', 'localtime', 'start of day', '+1 days', '+15 hours', '+30 minutes'),
        '1', 100, '0', 0, 10000, 200000, 100000, 0, 1, 0, 0, 0, 1, 1, 0, 0, 0, 0),
    ('DELTAFPO', 1, 'Retail', 400, 420, datetime('now', 'localtime', 'start of day', '+7 days', '+10 hours'), datetime('now', 'localtime', 'start of day', '+10 days', '+17 hours'),
        '1', 100, '0', 0, 0, 200000, 470, 410, 1, 1, 1, 0, 1, 1, 0, 0, 0, 0),
    ('DELTAFPO', 2, 'NIB', 400, 420, datetime('now', 'localtime', 'start of day', '+7 days', '+10 hours'), datetime('now', 'localtime', 'start of day', '+10 days', '+17 hours'),
        '1', 100, '0', 0, 200001, 0, 50000, 0, 1, 0, 0, 0, 1, 1, 0, 0, 0, 0),
    ('DELTAFPO', 3, 'QIB', 400, 420, datetime('now', 'localtime', 'start of day', '+7 days', '+10 hours'), datetime('now', 'localtime', 'start of day', '+10 days', '+17 hours'),
        '1', 100, '0', 0, 200001, 0, 250000, 0, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0);
-- Client types of each offer and category; bDefault 1 is preselected. TRS is mapped to none.
INSERT INTO tblIPOClientTypeMap VALUES ('ALPHAIPO', 1, 'IND', 1), ('ALPHAIPO', 1, 'HUF', 0), ('ALPHAIPO', 1, 'NRI', 0),
    ('ALPHAIPO', 2, 'CO', 1), ('ALPHAIPO', 2, 'IND', 0), ('ALPHAIPO', 2, 'HUF', 0), ('ALPHAIPO', 2, 'NRI', 0),
    ('ALPHAIPO', 3, 'MF', 1), ('ALPHAIPO', 3, 'FII', 0), ('ALPHAIPO', 4, 'EMP', 1),
    ('BETAFIX', 1, 'IND', 1), ('BETAFIX', 1, 'HUF', 0), ('BETAFIX', 2, 'CO', 1), ('BETAFIX', 2, 'IND', 0),
    ('GAMMAOFS', 99, 'IND', 1), ('GAMMAOFS', 99, 'HUF', 0), ('GAMMAOFS', 99, 'CO', 0), ('GAMMAOFS', 99, 'NRI', 0),
    ('DELTAFPO', 1, 'IND', 1), ('DELTAFPO', 1, 'HUF', 0), ('DELTAFPO', 2, 'CO', 1), ('DELTAFPO', 2, 'IND', 0), ('DELTAFPO', 3, 'MF', 1);
-- EPSILONIPO: a book-building IPO open today whose smallest bid is 3 lots (market lot 10), retail only.
INSERT INTO tblIPOMaster VALUES ('EPSILONIPO', 'Epsilon Pharma Ltd', 1, 1, 2, 'CARE', 'IPO Grade 3/5', 10, 1, 10, 3);
INSERT INTO tblIPOExchange VALUES ('EPSILONIPO', 1, 'EPSILONPH'), ('EPSILONIPO', 3, '544103');
INSERT INTO tblIPOCategory (sIPOCode, nAppCategoryCode, sAppShortDesc, dFloorPrice, dCapPrice, dtStartDate, dtEndDate, sMarginFlag, dMargin,
    sDiscountFlag, dDiscount, dMinAmount, dMaxAmount, nMaxBidQty, dPartialPrice, bManual, bCutOff, bPartial, nModifyFlag, nModifyQtyFlag, nModifyPriceFlag,
    nDisclosedMaxAmtFlag, nDisclosedMinAmtFlag, nDisclosedFloorFlag, nDisclosedCapFlag) VALUES
    ('EPSILONIPO', 1, 'Retail', 200, 210, datetime('now', 'localtime', 'start of day'), datetime('now', 'localtime', 'start of day', '+3 days', '+17 hours'),
        '1', 100, '0', 0, 0, 200000, 900, 205, 1, 1, 1, 0, 1, 1, 0, 0, 0, 0);
INSERT INTO tblIPOClientTypeMap VALUES ('EPSILONIPO', 1, 'IND', 1), ('EPSILONIPO', 1, 'HUF', 0);

-- Registered clients of group HO: C1001 (the client user), C1002 (NSE UCC only), C1003 inactive,
-- C1004 without the IPO product, C1005 of client type TRS that no offer maps.
INSERT INTO tblClients VALUES ('C1001', 'HO', 'Ravi', 'Kumar', 'ABCPK1234F', '12 MG Road, Fort, Mumbai 400001', '', 'SB01', '', 'IND', 1, 250000);
INSERT INTO tblClients VALUES ('C1002', 'HO', 'Meena', 'Shah', 'BQWHS5678K', '45 Park Street, Kolkata 700016', '', 'SB02', '', 'HUF', 1, 150000);
INSERT INTO tblClients VALUES ('C1003', 'HO', 'Arun', 'Das', 'CDEPD2345L', '7 Anna Salai, Chennai 600002', '', 'SB01', '', 'IND', 0, 50000);
INSERT INTO tblClients VALUES ('C1004', 'HO', 'Kavita', 'Rao', 'DFGPR3456M', '21 Brigade Road, Bengaluru 560001', '', 'SB03', '', 'IND', 1, 75000);
INSERT INTO tblClients VALUES ('C1005', 'HO', 'Sunrise', 'Trust', 'EHJTS4567N', '3 Ashram Road, Ahmedabad 380009', '', 'SB02', 'CITI', 'TRS', 1, 500000);
INSERT INTO tblClientProducts VALUES ('C1001', 'HO', 1), ('C1002', 'HO', 1), ('C1003', 'HO', 1), ('C1004', 'HO', 2), ('C1005', 'HO', 1);
INSERT INTO tblClientBeneficiary VALUES ('C1001', 'HO', 'IN300100', 'HDFC Bank Ltd', 'IN30010012345678', 'Primary');
INSERT INTO tblClientBeneficiary VALUES ('C1001', 'HO', '12081600', 'ICICI Securities Ltd', '1208160012345678', 'Joint');
INSERT INTO tblClientBeneficiary VALUES ('C1002', 'HO', '12081600', 'ICICI Securities Ltd', '1208160087654321', 'Primary');
INSERT INTO tblClientBeneficiary VALUES ('C1003', 'HO', 'IN300100', 'HDFC Bank Ltd', 'IN30010023456789', '');
INSERT INTO tblClientBeneficiary VALUES ('C1004', 'HO', '13016700', 'Sharekhan Ltd', '1301670011112222', '');
INSERT INTO tblClientBeneficiary VALUES ('C1005', 'HO', 'IN300300', 'Kotak Mahindra Bank Ltd', 'IN30030033334444', 'Primary');
INSERT INTO tblClientBankAccounts VALUES ('C1001', 'HO', 'HDFC', 'Mumbai', '50100012345678');
INSERT INTO tblClientBankAccounts VALUES ('C1001', 'HO', 'SBI', 'Pune', '30012345678');
INSERT INTO tblClientBankAccounts VALUES ('C1002', 'HO', 'ICICI', 'Chennai', '000401234567');
INSERT INTO tblClientBankAccounts VALUES ('C1005', 'HO', 'HDFC', 'Ahmedabad', '50100099887766');
INSERT INTO tblClientUCC VALUES ('C1001', 'HO', 'NC1001', 'BC1001');
INSERT INTO tblClientUCC VALUES ('C1002', 'HO', 'NC1002', '');
-- Offer-for-sale clients: C1006 of client type NRI (no BSE code) with both UCCs, C1007 with a BSE UCC only.
INSERT INTO tblClients VALUES ('C1006', 'HO', 'Farhan', 'Ali', 'FKLPA6789P', '88 Marine Drive, Mumbai 400020', '', 'SB01', '', 'NRI', 1, 300000);
INSERT INTO tblClients VALUES ('C1007', 'HO', 'Leela', 'Menon', 'GMNPM7890Q', '14 MG Road, Kochi 682016', '', 'SB03', '', 'IND', 1, 120000);
INSERT INTO tblClientProducts VALUES ('C1006', 'HO', 1), ('C1007', 'HO', 1);
INSERT INTO tblClientBeneficiary VALUES ('C1006', 'HO', 'IN300100', 'HDFC Bank Ltd', 'IN30010066667777', 'Primary');
INSERT INTO tblClientBeneficiary VALUES ('C1007', 'HO', '12081600', 'ICICI Securities Ltd', '1208160077778888', 'Primary');
INSERT INTO tblClientBankAccounts VALUES ('C1007', 'HO', 'AXIS', 'Mumbai', '917010012345');
INSERT INTO tblClientUCC VALUES ('C1006', 'HO', 'NC1006', 'BC1006');
INSERT INTO tblClientUCC VALUES ('C1007', 'HO', '', 'BC1007');
-- C1008: active, with the IPO product and a mapped client type, but without a UCC: an offer-for-sale bid is refused.
INSERT INTO tblClients VALUES ('C1008', 'HO', 'Nitin', 'Joshi', 'HJKPJ8901R', '18 FC Road, Pune 411004', '', 'SB01', '', 'IND', 1, 100000);
INSERT INTO tblClientProducts VALUES ('C1008', 'HO', 1);
INSERT INTO tblClientBeneficiary VALUES ('C1008', 'HO', 'IN300100', 'HDFC Bank Ltd', 'IN30010088889999', 'Primary');

-- Saved bids of ALPHAIPO (amounts in rupees): 10000001 of C1001 (two bids, ASBA, pending: to modify),
-- 10000002 of C1002 (ASBA, PIR), 50000001 a walk-in with an external application number (cut-off, cheque).
INSERT INTO tblBids (nApplicationNo, nRevisionNo, sIPOCode, dtEntered, nBidMode, bManualClient, bExternalApplication, sHdSearch,
    nBidType, nPaymentMode, nExchange, sBidStatus, nQuantity1, dPrice1, dDiscount1, dPayableAmt1, nQuantity2, dPrice2, dDiscount2, dPayableAmt2,
    nQuantity3, dPrice3, dDiscount3, dPayableAmt3, nTotalBids, nBestBid, dBestBidAmount, dMarginAmount, dPayableAmount, dBidAmount,
    sChequeNo, sMICRCode, sChequeBranch, dtChequeDate, sASBALocationCode, sASBALocationName, sASBABankCode, sASBABankName, sASBABranchName, sASBAAccountNo,
    sPGReferenceNo, sBidEnteredByClientId, sBidEnteredByGroupId, sClientId, sGroupId, sWAUserId, sBranchCode, sFirstName, sLastName,
    sClientType, nIPOCategoryCode, sBrokerCode, sSubBrokerCode, sPAN, sAddress1, sCustodianCode, sUCC, sDPId, sDPIdName, sBeneficiaryId, sDPRemark, bODINUser) VALUES
    (10000001, 0, 'ALPHAIPO', datetime('now', 'localtime', 'start of day', '+1 minutes'), 1, 0, 0, NULL,
        1, 3, 0, 'P', 20, 105, 5.25, 1995, 20, 110, 5.5, 2090, 0, 0, 0, 0, 2, 2, 2200, 2090, 2090, 2090,
        NULL, NULL, NULL, NULL, 'HDFC01', 'Mumbai', 'HDFC', 'HDFC Bank Ltd', 'Fort', '50100012345678',
        '', 'C1001', 'HO', 'C1001', 'HO', NULL, 'HO', 'Ravi', 'Kumar',
        'IND', 1, '', 'SB01', 'ABCPK1234F', '12 MG Road, Fort, Mumbai 400001', '', '', 'IN300100', 'HDFC Bank Ltd', '12345678', 'Primary', 0),
    (10000002, 0, 'ALPHAIPO', datetime('now', 'localtime', 'start of day', '+2 minutes'), 1, 0, 0, NULL,
        1, 3, 0, 'PIR', 30, 108, 5.4, 3078, 0, 0, 0, 0, 0, 0, 0, 0, 1, 1, 3240, 3078, 3078, 3078,
        NULL, NULL, NULL, NULL, 'ICICI02', 'Chennai', 'ICICI', 'ICICI Bank Ltd', 'Anna Nagar', '000401234567',
        '', 'ADMIN', 'HO', 'C1002', 'HO', NULL, 'HO', 'Meena', 'Shah',
        'HUF', 1, '', 'SB02', 'BQWHS5678K', '45 Park Street, Kolkata 700016', '', '', '12081600', 'ICICI Securities Ltd', '1208160087654321', 'Primary', 0),
    (50000001, 0, 'ALPHAIPO', datetime('now', 'localtime', 'start of day', '+3 minutes'), 1, 1, 1, 'S',
        2, 2, 0, 'P', 100, 110, 5.5, 10450, 0, 0, 0, 0, 0, 0, 0, 0, 1, 1, 11000, 10450, 10450, 10450,
        '456789', '400240015', 'B001', date('now', 'localtime'), NULL, NULL, NULL, NULL, NULL, NULL,
        '', 'ADMIN', 'HO', '', 'HO', '0', 'HO', 'Suresh', 'Iyer',
        'IND', 1, 'BRK01', 'SB01', 'AFZPI7788Q', '9 Residency Road, Bengaluru 560025', '', '', 'IN300200', 'Kotak Securities Ltd', '87654321', '', 0);
-- 10000000 of C1001 on ALPHAIPO, already revised once (revision 1, pending, one bid, ASBA, CDSL
-- beneficiary): a further revision goes through the retail modify flags (VerifyQtyPrice). Its number
-- is below 10000001, so new applications still take 10000003 onwards.
INSERT INTO tblBids (nApplicationNo, nRevisionNo, sIPOCode, dtEntered, nBidMode, bManualClient, bExternalApplication, sHdSearch,
    nBidType, nPaymentMode, nExchange, sBidStatus, nQuantity1, dPrice1, dDiscount1, dPayableAmt1, nQuantity2, dPrice2, dDiscount2, dPayableAmt2,
    nQuantity3, dPrice3, dDiscount3, dPayableAmt3, nTotalBids, nBestBid, dBestBidAmount, dMarginAmount, dPayableAmount, dBidAmount,
    sChequeNo, sMICRCode, sChequeBranch, dtChequeDate, sASBALocationCode, sASBALocationName, sASBABankCode, sASBABankName, sASBABranchName, sASBAAccountNo,
    sPGReferenceNo, sBidEnteredByClientId, sBidEnteredByGroupId, sClientId, sGroupId, sWAUserId, sBranchCode, sFirstName, sLastName,
    sClientType, nIPOCategoryCode, sBrokerCode, sSubBrokerCode, sPAN, sAddress1, sCustodianCode, sUCC, sDPId, sDPIdName, sBeneficiaryId, sDPRemark, bODINUser,
    nPreviousPaymentMode, sPreviousPGRefNo, dPreviousMarginAmt) VALUES
    (10000000, 0, 'ALPHAIPO', datetime('now', 'localtime', 'start of day', '+4 minutes'), 1, 0, 0, NULL,
        1, 3, 0, 'P', 30, 104, 5.2, 2964, 0, 0, 0, 0, 0, 0, 0, 0, 1, 1, 3120, 2964, 2964, 2964,
        NULL, NULL, NULL, NULL, 'SBI01', 'Pune', 'SBI', 'State Bank of India', 'Camp', '30012345678',
        '', 'C1001', 'HO', 'C1001', 'HO', NULL, 'HO', 'Ravi', 'Kumar',
        'IND', 1, '', 'SB01', 'ABCPK1234F', '12 MG Road, Fort, Mumbai 400001', '', '', '12081600', 'ICICI Securities Ltd', '1208160012345678', 'Joint', 0,
        NULL, NULL, NULL),
    (10000000, 1, 'ALPHAIPO', datetime('now', 'localtime', 'start of day', '+5 minutes'), 2, 0, 0, NULL,
        1, 3, 0, 'P', 40, 106, 5.3, 4028, 0, 0, 0, 0, 0, 0, 0, 0, 1, 1, 4240, 4028, 4028, 4028,
        NULL, NULL, NULL, NULL, 'SBI01', 'Pune', 'SBI', 'State Bank of India', 'Camp', '30012345678',
        '', 'C1001', 'HO', 'C1001', 'HO', NULL, 'HO', 'Ravi', 'Kumar',
        'IND', 1, '', 'SB01', 'ABCPK1234F', '12 MG Road, Fort, Mumbai 400001', '', '', '12081600', 'ICICI Securities Ltd', '1208160012345678', 'Joint', 0,
        3, '', 2964);
