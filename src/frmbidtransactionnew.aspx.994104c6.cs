/*
 * Code-behind for an ASP.NET Web Forms page that enters, modifies or views a bid on an IPO, FPO or
 * OFS offer. On the first request, Page_Load reads the offer, bid mode and revision from the query
 * string. It sets labels by offer type, binds the category list through BindIPOCategory and sets
 * the title by bid mode. It then either rebuilds the page from a confirmed transaction held in
 * session, or sets up admin or client controls, margin details and, for a non-new bid, the
 * existing bid's details. Values needed on later postbacks live in view state properties and
 * hidden inputs. The DP/beneficiary label order and the client-side click handlers on list items
 * are set again on every request.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using System.IO;
using System.Web.Profile;

using FTWebControl;
using FT.GenericBL;
using FT.IPOBL;
using FT.TradingBL;

public partial class IPO_frmBidTransactionNew : FT.BasePage
{

    #region Controls

    /// <summary>
    /// Hidden inputs keep values across postbacks where client script can read them; on the first
    /// request Page_Load fills hdOfferType, hdRevision, hdPage, hdBack, hdnIPOCode and hdnBidMode
    /// from the query string.
    /// </summary>
    protected HtmlInputHidden hdSearch;
    protected HtmlInputHidden hdOfferType;
    protected HtmlInputHidden hdRevision;
    protected HtmlInputHidden hdValidPan;
    protected HtmlInputHidden hdBack;
    protected HtmlInputHidden hdPage;
    protected HtmlInputHidden hdSelectedCatgry;
    protected HtmlInputHidden hdChangedCatgry;
    protected ScriptManager smBidTransaction;
    protected ValidationSummary vsTransaction;
    protected Label lblErrorMsg;
    protected CheckBox chkWalkinClient;
    protected CheckBox chkExternalApp;
    protected FTWebLiteral FTWebLiteral1;
    protected TextBox txtApplicationNo;
    protected HtmlTableCell dvApplicationNo;
    protected FTWebLiteral FTWebLiteral2;
    protected FTWebLabel search;
    protected DropDownList ddlSearch;
    protected Label lblSearchText;
    protected TextBox txtSearchText;
    protected FTWebButton btnSearchWalkinClient;
    protected HtmlTableRow trWalkInDetails;
    /// <summary>
    /// Client search control; Page_Load shows it and calls its BindGroupId on the confirm path and
    /// for admin users.
    /// </summary>
    protected UserControls_ClientIdUC ClientIdSearchUC;
    protected FTWebButton btnGo;
    protected HtmlTable tbClientId;
    protected FTWebLabel FTWebLabel1;
    protected DropDownList ddlIPOCategory;
    protected HtmlTableCell tdDPBenefLabel1;
    protected DropDownList ddlDPId;
    protected UserControls_DPSearchUC DPSearchUC;
    protected TextBox txtBeneficiaryId_R;
    protected DropDownList ddlBeneficiaryId;
    protected TextBox txtSearchBeneficiaryId;
    protected HtmlTableCell tdlblBeneficiaryId;
    protected TextBox txtBeneficiaryId;
    protected UserControls_DPSearchUC DPSearchUC1;
    protected TextBox txtDPId;
    protected FTWebLabel FTWebLabel2;
    protected DropDownList ddlClientType;
    protected HiddenField hidClientType;
    protected FTWebLabel FTWebLabel3;
    protected TextBox txtClientName;
    protected FTWebLabel FTWebLabel4;
    protected TextBox txtBroker;
    protected FTWebLabel FTWebLabel5;
    protected HtmlTableCell tdPanNo;
    protected TextBox txtPanNo;
    protected Image imgPan;
    protected LinkButton lnkPANCardSite;
    protected FTWebLabel FTWebLabel6;
    protected TextBox txtSubBroker;
    protected HtmlTableRow trPanNo;
    protected FTWebLabel FTWebLabel7;
    protected TextBox txtAddress;
    protected FTWebLabel FTWebLabel8;
    protected TextBox txtIPOCustodianCode;
    protected DropDownList ddlIPOCustodianCode;
    protected FTWebLabel FTWebLabel19;
    protected Label lblUCC;
    protected FTWebLabel lblExchange;
    protected DropDownList ddlExchange;
    protected HtmlGenericControl dvClientDetails;
    protected FTWebLiteral FTWebLiteral3;
    protected RadioButtonList rblBidType;
    protected FTWebLabel FTWebLabel9;
    protected Label lblBestBidAmt;
    protected HtmlTable tblBidTypes;
    protected HtmlGenericControl dvBidType;
    protected FTWebLiteral bid;
    protected HtmlTableCell tdBid;
    protected FTWebLiteral FTWebLiteral37;
    protected FTWebLiteral FTWebLiteral38;
    protected FTWebLiteral FTWebLiteral39;
    protected FTWebLiteral FTWebLiteral40;
    protected FTWebLiteral FTWebLiteral44;
    protected FTWebLiteral FTWebLiteral41;
    protected HtmlTableCell tdBid1;
    /// <summary>
    /// Each of the three bid rows pairs a quantity and price textbox with labels; clicking
    /// rblBidType items 0, 1 and 2 calls BidTypeChanged with '1', '2' or '3'.
    /// </summary>
    protected TextBox txtQty1;
    protected Label txtQuantity1;
    protected TextBox txtPrice1;
    protected Label txtAmt1;
    protected Label txtPayableAmt1;
    protected HtmlTableRow trBid1;
    protected FTWebLiteral FTWebLiteral42;
    protected TextBox txtQty2;
    protected Label txtQuantity2;
    protected TextBox txtPrice2;
    protected Label txtAmt2;
    protected Label txtPayableAmt2;
    protected HtmlTableRow trBid2;
    protected FTWebLiteral FTWebLiteral43;
    protected TextBox txtQty3;
    protected Label txtQuantity3;
    protected TextBox txtPrice3;
    protected Label txtAmt3;
    protected Label txtPayableAmt3;
    protected HtmlTableRow trBid3;
    protected HtmlTable tblTrans;
    protected HtmlGenericControl dvApplicationEntry;
    protected FTWebLiteral FTWebLiteral4;
    protected RadioButtonList rblPaymentMode;
    protected HtmlGenericControl dvPaymentMode;
    protected FTWebLabel FTWebLabel10;
    protected HtmlTableCell tdAvailAmtIPO;
    protected Label lblAvailAmt;
    protected FTWebButton btRefresh;
    protected HtmlTableCell tdLblAvailAmt;
    protected FTWebLabel FTWebLabel11;
    protected Label lblMarginPay;
    protected FTWebLabel FTWebLabel18;
    protected Label lblPayableAmt;
    protected Label lblIPOAvailAmtMsg;
    protected FTWebLabel FTWebLabel12;
    protected HtmlTableCell tdChequeNo;
    protected TextBox txtChequeNo;
    protected HtmlTableCell tdTxtChequeNo;
    protected FTWebLabel FTWebLabel14;
    protected HtmlTableCell tdChequeDate;
    protected DateTimePickerUC txtChequeDate;
    protected HtmlTableCell tdTxtChequeDate;
    protected FTWebLabel FTWebLabel13;
    protected HtmlTableCell tdMICRNo;
    protected TextBox txtMICRNo;
    protected HtmlTableCell tdTxtMICRNo;
    protected HtmlTableRow trMICR;
    protected FTWebLabel FTWebLabel20;
    protected DropDownList ddlBank;
    protected HtmlTableRow trDrawnOnBank;
    protected FTWebLabel FTWebLabel15;
    protected HtmlTableCell td1;
    protected DropDownList ddlASBABank;
    protected HtmlTableCell td2;
    protected FTWebLabel FTWebLabel23;
    protected HtmlTableCell td3;
    protected DropDownList ddlASBALocation;
    protected HtmlTableCell td4;
    protected HtmlTableRow trASBAline1;
    protected FTWebLabel FTWebLabel22;
    protected HtmlTableCell td7;
    protected TextBox txtASBAAccountNo;
    protected HtmlTableCell td8;
    protected FTWebLabel FTWebLabel21;
    protected HtmlTableCell tdASBAASBABranchlbl;
    protected TextBox txtASBABranchName;
    protected HtmlTableCell tdASBAASBABranchVal;
    protected HtmlTableRow trASBAline2;
    protected FTWebLinkButton lnkPG;
    protected HtmlGenericControl dvPaymentDetails;
    protected FTWebCheckBox chkAgree;
    protected FTWebLiteral tnc;
    /// <summary>
    /// Page_Load disables this button for a non-admin user when IsClientDetailsAvailable returns
    /// false.
    /// </summary>
    protected FTWebButton btnBid;
    protected FTWebButton btnBack;
    protected FTWebButton btnClear;
    protected HtmlInputHidden hdnWalkinClient;
    protected HtmlInputHidden hdnIPOCode;
    protected HtmlInputHidden hdnApplicationNo;
    protected HtmlInputHidden hdnBidMode;
    protected HtmlInputHidden hdnConfirm;
    protected HtmlInputHidden hdnODINUser;
    protected HtmlInputHidden hdnRetDiscountFlag;
    protected HtmlInputHidden hdnNIBDiscountFlag;
    protected HtmlInputHidden hdnQIBDiscountFlag;
    protected HtmlInputHidden hdnEMPDiscountFlag;
    protected HtmlInputHidden hdnNonCustDiscountFlag;
    protected HtmlInputHidden hdnPrevPayMode;
    protected HtmlInputHidden hdnPGRefNo;
    protected HtmlInputHidden hdnPrevMgnPay;
    protected HtmlInputHidden hdnMaxBidValue;
    protected HtmlInputHidden hdnRetMarginFlag;
    protected HtmlInputHidden hdnNIBMarginFlag;
    protected HtmlInputHidden hdnQIBMarginFlag;
    protected HtmlInputHidden hdnEMPMarginFlag;
    protected HtmlInputHidden hdnNonCustMarginFlag;
    protected HtmlInputHidden hdnModifyFlag;
    protected HtmlInputHidden hdnQtyModifyFlag;
    protected HtmlInputHidden hdnPriceModifyFlag;
    protected HtmlInputHidden hdnPrevQty;
    protected HtmlInputHidden hdnPrevPrice;
    protected HtmlInputHidden hdnRevNo;
    protected HtmlInputHidden hdBidStatus;
    protected HtmlGenericControl dvDisclaimer;
    protected FTWebLiteral FTWebLiteral5;
    protected FTWebLiteral FTWebLiteral101;
    protected Label lblOfferType1;
    protected FTWebLiteral FTWebLiteral6;
    protected Label lblIPOName1;
    protected FTWebLiteral FTWebLiteral23;
    protected Label lblFaceValue;
    protected FTWebLiteral FTWebLiteral24;
    protected Label lblMinLot;
    protected FTWebLiteral FTWebLiteral11;
    protected Label lblTickSize;
    protected FTWebLiteral FTWebLiteral12;
    protected Label lblMktLot;
    protected FTWebLiteral FTWebLiteral109;
    protected Label lblFloorRs;
    protected Label lblFloorPrice;
    protected FTWebLiteral FTWebLiteral100;
    protected Label lblCapRs;
    protected Label lblCapPrice;
    protected FTWebLiteral FTWebLiteral7;
    protected Label lblStartDate;
    protected FTWebLiteral FTWebLiteral8;
    protected Label lblEndDate;
    protected FTWebLiteral FTWebLiteral22;
    protected Label lblPartial;
    protected FTWebLinkButton lnlViewDetails;
    protected FTWebLinkButton lnkHide;
    protected HtmlGenericControl dvIPO;
    protected FTWebLiteral FTWebLiteral13;
    protected FTWebLabel lblInvestmentAmt;
    protected TextBox txtInvstAmt;
    protected FTWebLabel lblPrice;
    protected TextBox txtCalcPrice;
    protected FTWebButton btnCalcLots;
    protected FTWebLabel lblResutLots;
    protected FTWebLabel lblResutQty;
    protected HtmlGenericControl dvCalculator;
    protected FTWebLiteral ipodetails;
    protected FTWebLiteral FTWebLiteral36;
    protected FTWebLiteral FTWebLiteral14;
    protected Label lblIPOName;
    protected FTWebLiteral FTWebLitera102;
    protected Label lblOfferType2;
    protected FTWebLiteral FTWebLiteral15;
    protected Label lblIPOCode;
    protected FTWebLiteral FTWebLiteral16;
    protected Label lblNSECode;
    protected FTWebLiteral FTWebLiteral17;
    protected Label lblBSECode;
    protected FTWebLiteral FTWebLiteral18;
    protected Label lblIPORating;
    protected FTWebLiteral FTWebLiteral19;
    protected Label lblRatingAgency;
    protected HtmlTableRow trClientRegistrar;
    protected FTWebLiteral FTWebLiteral20;
    protected Label lblRegistrar;
    protected FTWebLiteral FTWebLiteral21;
    protected Label lblIPOType;
    protected FTWebLiteral FTWebLiteral31;
    protected FTWebLiteral FTWebLiteral32;
    protected FTWebLiteral FTWebLiteral33;
    protected FTWebLiteral FTWebLiteral34;
    protected FTWebLiteral FTWebLiteral9;
    protected FTWebLabel lblMarginApplicable;
    protected FTWebLabel lblMarginRetail;
    protected FTWebLabel lblMarginNIB;
    protected FTWebLabel lblMarginQIB;
    protected FTWebLabel lblMarginEMP;
    protected FTWebLabel lblMarginNonCust;
    protected FTWebLabel lblDiscount;
    protected FTWebLabel lblDiscountRetail;
    protected FTWebLabel lblDiscountNIB;
    protected FTWebLabel lblDiscountQIB;
    protected FTWebLabel lblDiscountEMP;
    protected FTWebLabel FTWebLabel16;
    protected FTWebLabel lblMaxBidAmtRetail;
    protected FTWebLabel lblMaxBidAmtEMP;
    protected FTWebLabel lblMaxBidAmtNonCust;
    protected FTWebLabel FTWebLabel17;
    protected FTWebLabel lblMaxBidQtyRetail;
    protected FTWebLabel lblMaxBidQtyNIB;
    protected FTWebLabel lblMaxBidQtyQIB;
    protected FTWebLabel lblMaxBidQtyEMP;
    protected FTWebLabel lblMaxBidQtyNonCust;
    protected FTWebLiteral FTWebLiteral;
    protected FTWebLabel lblMinAmtNIB;
    protected FTWebLabel lblMinAmtQIB;
    protected FTWebLabel lblMinAmtNonCust;
    protected FTWebLiteral lblPartialPrice;
    protected FTWebLabel lblPartialRetail;
    protected FTWebLabel lblPartialNIB;
    protected FTWebLabel lblPartialQIB;
    protected FTWebLabel lblPartialEMP;
    protected Panel pnlIPODetails;
    protected Label lblDuplicatePANMessage;
    protected Button btnDupPANOk;
    protected Button btnDupPANDetails;
    protected Panel pnlDuplicatePAN;
    protected FTWebRequiredFieldValidator revClientName;
    protected FTWebRegularExpressionValidator revPanNo;
    protected FTWebRequiredFieldValidator rfvPanNo;
    protected FTWebRequiredFieldValidator rfvQty1;
    protected FTWebRegularExpressionValidator revQty1;
    protected FTWebRegularExpressionValidator revQty2;
    protected FTWebRegularExpressionValidator revQty3;
    protected FTWebRequiredFieldValidator rfvPrice1;
    protected FTWebRegularExpressionValidator revPrice1;
    protected FTWebRegularExpressionValidator revPrice2;
    protected FTWebRegularExpressionValidator revPrice3;
    protected FTWebRegularExpressionValidator revApplicationNo;
    protected FTWebRegularExpressionValidator revChequeNo;
    protected FTWebRegularExpressionValidator revMICRNo;
    protected CustomValidator cvBidTransaction;
    protected AjaxControlToolkit.ModalPopupExtender mpeIPO;
    protected AjaxControlToolkit.ModalPopupExtender mpeDuplicatePAN;
    protected HtmlForm frmBidTransaction;

    #endregion

    #region Properties

    /// <summary>
    /// Casts the request's HttpApplication to the site's global application class; the cast throws
    /// InvalidCastException if the instance is of any other type.
    /// </summary>
    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)this.Context.ApplicationInstance; }
    }


    /// <summary>
    /// Profile Object
    /// </summary>
    protected DefaultProfile Profile
    {
        // Hard cast of the request's profile, so a profile of another type throws
        // InvalidCastException rather than returning null.
        get { return (DefaultProfile)this.Context.Profile; }
    }

    #endregion

    #region Variables

    /// <summary>
    /// Values of one user's page: the title, the terms address, the searched PAN and the post-offer
    /// right are set once and kept in the page's view state for its postbacks; the labels are set
    /// again on each request.
    /// </summary>
    public string TITLE_BIDTRANSACTION { get { return (string)ViewState["TITLE_BIDTRANSACTION"]; } set { ViewState["TITLE_BIDTRANSACTION"] = value; } }

    //Constants (String) for DP-Beneficiary labels - by default BeneficiaryId is first
    private const string BENEFICIARY_ID = "Beneficiary Id"; //Beneficiary-DP
    private const string DP_ID = "DP Id"; //DP-Beneficiary

    /// <summary>
    /// Public so the page markup can read them; they are plain fields, not view state, so each
    /// request starts from Beneficiary Id then DP Id until Page_Load swaps them for a walk-in
    /// client.
    /// </summary>
    public string strDPBenefLabel1 = BENEFICIARY_ID;
    public string strDPBenefLabel2 = DP_ID;

    /// <summary>
    /// Holds FILESFolder plus the terms file name; it is only assigned on the first request, and
    /// reads return null until then.
    /// </summary>
    protected string strTNCUrl { get { return (string)ViewState["strTNCUrl"]; } set { ViewState["strTNCUrl"] = value; } }

    //12-Feb-2020 : For Dedupe : Issue No: REG310102020-9
    public string strSearchPanNo { get { return (string)ViewState["strSearchPanNo"]; } set { ViewState["strSearchPanNo"] = value; } }

    //%%ADDED 120315
    private bool isExchangeChanged = false;

    /// <summary>
    /// A missing or non-bool view state entry gives a null bool?, and the comparison with true
    /// turns that into false, so the default is false.
    /// </summary>
    private bool isAllowedPostApplication { get { return (ViewState["isAllowedPostApplication"] as bool?) == true; } set { ViewState["isAllowedPostApplication"] = value; } }

    #endregion

    #region EventHandlers

    /// <summary>
    /// Everything inside the IsPostBack check runs once per page; the label order and the list item
    /// click handlers after it run on every request because they are not kept across postbacks.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Starts empty so the PIR check below is false when the query string has no BidStatus.
        string strBidStatus = ""; //IP Upgrade - Modify Bid
        // Hidden through an inline style on every request; the control stays in the page rather
        // than being removed.
        ddlDPId.Style.Add("display", "none");

        // Reset on every request, so on a postback hdBack is always "N" by the time the label
        // order is chosen below; only a first request with a Back key sets it to "Y".
        hdBack.Value = "N";
        // Only the custodian code dropdown bound below is shown; the textbox is hidden on every
        // request.
        txtIPOCustodianCode.Visible = false;

        // Cleared each request so a message from an earlier postback is not shown again.
        lblIPOAvailAmtMsg.Text = "";
        if (!IsPostBack)
        {
            // The application number length limit comes from configuration.
            txtApplicationNo.MaxLength = IPOConfigManager.IPO_APPLICATION_NUMBER_LENGTH;
            AddJavaScriptAttributes();
            BindIPOCustodianCode();
            BindASBABank();
            if (GenericConfigManager.IsAdminUser)
            {
                chkWalkinClient.Focus();
            }


            // IPOCode, BidMode and Revision are required once any key is present: a missing one
            // makes the indexer return null and ToString throw NullReferenceException. BidStatus,
            // OfferType, Page, Back, Confirm and ApplicationNo are read further down.
            if (Request.QueryString.Count > 0)
            {
                string strIPOCode = Request.QueryString["IPOCode"].ToString().Trim();
                string strBidMode = Request.QueryString["BidMode"].ToString().Trim();
                string strRevision = Request.QueryString["Revision"].ToString().Trim();

                // BidStatus is optional; its value decides the PIR handling after the terms file
                // is chosen.
                if (Request.QueryString["BidStatus"] != null)
                {
                    strBidStatus = Request.QueryString["BidStatus"].ToString().Trim();
                }

                string strOfferType = "";  //For Get Offer Type
                if (Request.QueryString["OfferType"] != null)
                {
                    //1- IPO, 2- FPO, 3-OFS
                    strOfferType = Request.QueryString["OfferType"].ToString().Trim();
                    hdOfferType.Value = Request.QueryString["OfferType"].ToString().Trim();
                }
                // The offer type picks the available-amount caption and both offer labels, e.g.
                // OfferType=2 gives "Avail Amt FPO:" and "FPO". A missing or unknown value falls
                // to the generic caption with IPO labels.
                if (strOfferType == "1")
                {
                    FTWebLabel10.Text = "Avail Amt IPO:";
                    lblOfferType1.Text = "IPO";
                    lblOfferType2.Text = "IPO";
                }
                else if (strOfferType == "2")
                {
                    FTWebLabel10.Text = "Avail Amt FPO:";
                    lblOfferType1.Text = "FPO";
                    lblOfferType2.Text = "FPO";
                }
                else if (strOfferType == "3")
                {
                    FTWebLabel10.Text = "Avail Amt:";
                    lblOfferType1.Text = "OFS";
                    lblOfferType2.Text = "OFS";
                }
                else
                {
                    FTWebLabel10.Text = "Avail Amt:";
                    lblOfferType1.Text = "IPO";
                    lblOfferType2.Text = "IPO";
                }

                // Compares the stored query value with the numeric string of the OFS enum value,
                // so EnableDisableControls runs only for OFS offers.
                if (hdOfferType.Value == ((int)IPOOfferType.OFS).ToString())
                {
                    EnableDisableControls();//170916-OFS Change
                }

                // Must run before SetIPOMarginDetails below, which reads
                // ddlIPOCategory.SelectedValue from the list bound here.
                BindIPOCategory(strIPOCode);

                hdRevision.Value = strRevision;

                BindMappedClientType();


                if (Request.QueryString["Page"] != null)
                {
                    hdPage.Value = Request.QueryString["Page"].ToString().Trim();
                }

                // Bid mode is compared with the numeric string of the BidMode enum; any value
                // other than New or Modify gives the view title and hides both Clear and the
                // calculator.
                if (strBidMode == ((int)BidMode.New).ToString())
                {
                    // The bid mode decides the title and whether Clear and the calculator are
                    // shown.
                    TITLE_BIDTRANSACTION = "Bid Entry - New Bid";
                    btnClear.Visible = true;
                    chkWalkinClient.Focus();
                    dvCalculator.Visible = true;
                }
                else if (strBidMode == ((int)BidMode.Modify).ToString())
                {
                    TITLE_BIDTRANSACTION = "Bid Entry - Modify Bid";
                    btnClear.Visible = false;
                    dvCalculator.Visible = true;
                }
                else
                {
                    TITLE_BIDTRANSACTION = "Bid Entry - View Bid";
                    btnClear.Visible = false;
                    dvCalculator.Visible = false;
                }

                hdnIPOCode.Value = strIPOCode;
                hdnBidMode.Value = strBidMode.ToUpper(); //Store Name for comparison purpose in JavaScript

                // Called after hdnIPOCode and hdnBidMode are stored.
                SetIPOCommonDetails(strIPOCode);


                // Only the key's presence is tested; its value is not read.
                if (Request.QueryString["Back"] != null)
                {
                    hdBack.Value = "Y";
                }

                string strApplicationNo;
                // With Confirm present, the page is rebuilt from the Transaction stored in
                // Session["BidConfirmTrans"]. The ACL, client detail, margin and GetBidDetails
                // steps in the else branch are skipped.
                if (Request.QueryString["Confirm"] != null)
                {
                    ClientIdSearchUC.Visible = true;

                    ClientIdSearchUC.BindGroupId();

                    tbClientId.Visible = true;

                    Transaction objTransaction = (Transaction)Session["BidConfirmTrans"];

                    LoadBidDetails(objTransaction);
                }
                else
                {
                    // Admin users get ACL restrictions and the client id table. For a bid that is
                    // not new, the client id and walk-in checkbox are disabled so the client of an
                    // existing bid stays fixed.
                    if (GenericConfigManager.IsAdminUser)
                    {
                        SetACLRestrictions();

                        tbClientId.Visible = true;

                        ClientIdSearchUC.BindGroupId();

                        if (strBidMode != ((int)BidMode.New).ToString())
                        {
                            EnableClientId(false);
                            chkWalkinClient.Enabled = false;

                        }
                    }
                    else
                    {
                        // A non-admin user bids for their own login, so the logged-in user id and
                        // group id are checked, and the Bid button is turned off when no client
                        // details are found.
                        if (!IsClientDetailsAvailable(FT.SessionManager.GetLoggedinUser.UserId, FT.SessionManager.GetLoggedinUser.GroupId, true))
                        {
                            btnBid.Enabled = false;
                        }
                        ddlBeneficiaryId.Focus();

                    }

                    // Uses whichever category is selected after binding, so the first bound item
                    // decides the initial margin details.
                    SetIPOMarginDetails(strIPOCode, ddlIPOCategory.SelectedValue.ToString());

                    // A new bid only toggles fields. Modify and view also require an ApplicationNo
                    // query key, whose value is stored in hdnApplicationNo and used to load the
                    // existing bid.
                    if (hdnBidMode.Value == ((int)BidMode.New).ToString())
                    {
                        EnableDisableFields();
                    }
                    else
                    {

                        strApplicationNo = Request.QueryString["ApplicationNo"].ToString().Trim();
                        hdnApplicationNo.Value = strApplicationNo;
                        txtQty1.Focus();

                        GetBidDetails(strIPOCode, strApplicationNo, strBidMode);



                    }
                }

                // Sits outside the confirm branch, so a new bid gets the invest data on both the
                // confirm path and the normal path.
                if (strBidMode == ((int)BidMode.New).ToString())
                {
                    FillInvestData();
                }

            }

            //Load Client T&C File
            try
            {
                // The terms file is looked up as "<IPO code>.htm" in FILESFolder, e.g. IPO code
                // ABC gives FILESFolder + "ABC.htm". When that file does not exist, the configured
                // default file name is used without an existence check.
                string strTNCFilePath = string.Empty;
                strTNCFilePath = hdnIPOCode.Value + ".htm";
                strTNCFilePath = FILESFolder + strTNCFilePath;
                if (File.Exists(strTNCFilePath))
                {
                    strTNCUrl = strTNCFilePath;
                }
                else
                {
                    strTNCFilePath = IPOConfigManager.IPO_TERMS_CONDITIONS_FILE;
                    strTNCFilePath = FILESFolder + strTNCFilePath;
                    strTNCUrl = strTNCFilePath;
                }
            }
            catch (Exception err)
            {
                // On an exception strTNCUrl stays empty.
                ErrorLog.WriteLog("frmBidTransaction.aspx", "Page_Load", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }

            //Show message that this client is pavilion client in PIR CLient list.
            if (strBidStatus == "PIR" || strBidStatus == "PIMR")
            {
                // Runs after all setup above, so disabling the page for PIR or PIMR bids overrides
                // any controls enabled earlier; message IPO31 is shown as well.
                DisablePageControls_PIR(this.Page);
                ShowCustomizedErrorMessage(MsgManager.GetMsgCodeValue("IPO31"), this.Page, this.GetType());

            }

            // The verify address comes from configuration and is passed to the client-side
            // OpenPanURL function.
            lnkPANCardSite.Attributes.Add("onclick", "javaScript:OpenPanURL('" + AdminConfigManager.PAN_VERIFY_URL + "');");
        }

        // Label order on every request: only an admin with the walk-in box checked gets DP Id
        // first. Because hdBack is reset to "N" above, on every postback a checked walk-in box
        // swaps the order.
        if (GenericConfigManager.IsAdminUser)
        {
            if (chkWalkinClient.Checked == true)
            {
                if (hdBack.Value != "Y")
                {
                    // On a walk-in client the DP Id label comes first. When the page is opened
                    // with Back, the labels are left as the bid's details set them, or at their
                    // defaults.
                    strDPBenefLabel1 = DP_ID;
                    strDPBenefLabel2 = BENEFICIARY_ID;
                }

            }
            else
            {
                // Unchecked walk-in, or a non-admin user below, restores the Beneficiary Id first
                // order.
                strDPBenefLabel1 = BENEFICIARY_ID;
                strDPBenefLabel2 = DP_ID;
            }
        }
        else
        {
            strDPBenefLabel1 = BENEFICIARY_ID;
            strDPBenefLabel2 = DP_ID;
        }



        // ListItem attributes are not kept in view state, so these handlers are added again on
        // every request. The list must have at least three items, or the index throws
        // ArgumentOutOfRangeException.
        rblBidType.Items[0].Attributes.Add("OnClick", "javascript:return BidTypeChanged('1');");
        rblBidType.Items[1].Attributes.Add("OnClick", "javascript:return BidTypeChanged('2');");
        rblBidType.Items[2].Attributes.Add("OnClick", "javascript:return BidTypeChanged('3');");
        // Every payment mode item gets the same handler, so adding a mode needs no change here.
        foreach (ListItem lst in rblPaymentMode.Items)
            lst.Attributes.Add("OnClick", "javascript:PaymentModeChanged();");


    }

    /// <summary>
    /// For IPO and FPO offers, loads categories with the logged-in user's IPO connection string,
    /// showing sAppShortDesc and storing nAppCategoryCode. Non-admin users lose the QIB item. An
    /// OFS offer gets just the single NonCustodian item. Any exception is logged and the list is
    /// left as it stood.
    /// </summary>
    private void BindIPOCategory(string strIPOCode)
    {
        try
        {
            if (hdOfferType.Value != ((int)IPOOfferType.OFS).ToString())
            {
                var gResponse = FPOAppCategory.GetFPOApplicationCategory(FT.SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString, strIPOCode);
                // Zero rows or a null response leave the list unbound. A dataset with no tables
                // makes Tables[0] throw, which the catch below logs.
                if (gResponse != null && gResponse.ResponseDataset != null && gResponse.ResponseDataset.Tables[0].Rows.Count > 0)
                {
                    ddlIPOCategory.DataSource = gResponse.ResponseDataset.Tables[0];
                    ddlIPOCategory.DataTextField = "sAppShortDesc";
                    ddlIPOCategory.DataValueField = "nAppCategoryCode";
                    ddlIPOCategory.DataBind();

                    if (!GenericConfigManager.IsAdminUser)//To remove QIB option in Stockbroker Login
                    {
                        // The enum value is compared as its numeric string, the same form used by
                        // DataValueField above.
                        ddlIPOCategory.Items.Remove(ddlIPOCategory.Items.FindByValue(((int)IPOAppCategory.QIB).ToString()));
                    }
                }
            }
            else
            {
                // Read from hdOfferType, which Page_Load sets before calling this method.
                ListItem NonCust = new ListItem("NonCustodian", "99");
                ddlIPOCategory.Items.Add(NonCust);//160219-IPO Change
            }
        }
        catch (Exception er)
        {
            // The exception is not rethrown, so Page_Load carries on and SetIPOMarginDetails reads
            // the selected value of whatever list was bound.
            ErrorLog.WriteLog("frmBidTransaction.aspx", "BindIPOCategory", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, er);
        }
    }

    #endregion
}
