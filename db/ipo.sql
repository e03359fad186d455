-- Schema and seed data of the IPO bid entry site (SQLite). The start command and the tests
-- build a fresh database from this file. Dates of the offers are relative to today.
-- Amounts are in rupees; dates are 'yyyy-MM-dd HH:mm:ss' text in local time.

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
    dFaceValue REAL, dTickSize REAL, nMarketLotQty INTEGER, nMinLotQty INTEGER);
-- nExchangeID 1 NSE, 3 BSE.
CREATE TABLE tblIPOExchange (sIPOCode TEXT NOT NULL, nExchangeID INTEGER NOT NULL, sExchangeCode TEXT NOT NULL);
-- One row an investor category of an offer: 1 retail, 2 NIB, 3 QIB, 4 employee, 99 non-custodian.
-- Flags: sMarginFlag/sDiscountFlag '1' = percentage; bManual/bCutOff/bPartial the bid types allowed;
-- nModifyFlag/nModifyQtyFlag/nModifyPriceFlag as ModificationStatus (0 none, 1 price only, 2 quantity only).
CREATE TABLE tblIPOCategory (sIPOCode TEXT NOT NULL, nAppCategoryCode INTEGER NOT NULL, sAppShortDesc TEXT NOT NULL,
    dFloorPrice REAL, dCapPrice REAL, dtStartDate TEXT, dtEndDate TEXT,
    sMarginFlag TEXT, dMargin REAL, sDiscountFlag TEXT, dDiscount REAL,
    dMinAmount REAL, dMaxAmount REAL, nMaxBidQty INTEGER, dPartialPrice REAL,
    bManual INTEGER, bCutOff INTEGER, bPartial INTEGER,
    nModifyFlag INTEGER, nModifyQtyFlag INTEGER, nModifyPriceFlag INTEGER,
    nDisclosedMaxAmtFlag INTEGER DEFAULT 1, nDisclosedMinAmtFlag INTEGER DEFAULT 1,
    nDisclosedFloorFlag INTEGER DEFAULT 1, nDisclosedCapFlag INTEGER DEFAULT 1,
    PRIMARY KEY (sIPOCode, nAppCategoryCode));
-- Client types allowed in a category of an offer; bDefault marks the one preselected.
CREATE TABLE tblIPOClientTypeMap (sIPOCode TEXT NOT NULL, nAppCategoryCode INTEGER NOT NULL,
    sClientTypeCode TEXT NOT NULL, bDefault INTEGER NOT NULL DEFAULT 0);

-- Registered clients.
CREATE TABLE tblClients (sClientId TEXT NOT NULL, sGroupId TEXT NOT NULL, sFirstName TEXT, sLastName TEXT,
    sPAN TEXT, sAddress1 TEXT, sBrokerCode TEXT, sSubBrokerCode TEXT, sCustodianCode TEXT NOT NULL DEFAULT '',
    sClientType TEXT, bActive INTEGER NOT NULL DEFAULT 1, dIPOBalance REAL NOT NULL DEFAULT 0,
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

-- Bids: one row a revision of an application.
CREATE TABLE tblBids (nApplicationNo INTEGER NOT NULL, nRevisionNo INTEGER NOT NULL, sIPOCode TEXT NOT NULL,
    dtEntered TEXT, nBidMode INTEGER, bManualClient INTEGER, bExternalApplication INTEGER, sHdSearch TEXT,
    nBidType INTEGER, nPaymentMode INTEGER, nExchange INTEGER, sBidStatus TEXT,
    nQuantity1 INTEGER, dPrice1 REAL, dDiscount1 REAL, dPayableAmt1 REAL,
    nQuantity2 INTEGER, dPrice2 REAL, dDiscount2 REAL, dPayableAmt2 REAL,
    nQuantity3 INTEGER, dPrice3 REAL, dDiscount3 REAL, dPayableAmt3 REAL,
    nTotalBids INTEGER, nBestBid INTEGER, dBestBidAmount REAL, dMarginAmount REAL, dPayableAmount REAL, dBidAmount REAL,
    sChequeNo TEXT, sMICRCode TEXT, sChequeBranch TEXT, dtChequeDate TEXT,
    sASBALocationCode TEXT, sASBALocationName TEXT, sASBABankCode TEXT, sASBABankName TEXT, sASBABranchName TEXT, sASBAAccountNo TEXT,
    sPGReferenceNo TEXT, sBidEnteredByClientId TEXT, sBidEnteredByGroupId TEXT,
    sClientId TEXT, sGroupId TEXT, sWAUserId TEXT, sBranchCode TEXT, sFirstName TEXT, sLastName TEXT,
    sClientType TEXT, nIPOCategoryCode INTEGER, sBrokerCode TEXT, sSubBrokerCode TEXT, sPAN TEXT, sAddress1 TEXT,
    sCustodianCode TEXT, sUCC TEXT, sDPId TEXT, sDPIdName TEXT, sBeneficiaryId TEXT, sDPRemark TEXT, bODINUser INTEGER,
    PRIMARY KEY (nApplicationNo, nRevisionNo));

-- Seed data.
INSERT INTO tblGroups VALUES ('HO', 'Head Office');
INSERT INTO tblUsers VALUES ('ADMIN', 'HO', 'ADM01', 'HO', 'Back Office', 1, 'OCT-ADMIN');
INSERT INTO tblUsers VALUES ('C1001', 'HO', 'C1001', 'HO', 'Ravi Kumar', 0, 'OCT-C1001');
INSERT INTO tblUserACL VALUES ('ADMIN', 101);
INSERT INTO tblUserACL VALUES ('ADMIN', 102);
