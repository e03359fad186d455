// Client functions of IPO/frmBidTransactionNew.aspx. None of them stops a postback.

function KeyCodeOf(e) {
    e = e || window.event;
    return e.which !== undefined ? e.which : e.keyCode;
}

function Element(id) { return document.getElementById(id); }

function TextOf(id) {
    var el = Element(id);
    return el ? (el.value !== undefined ? el.value : el.innerHTML) : '';
}

// Walk-in client ticked or not: kept in hdnWalkinClient ("Y"/"N").
function ToggleWalkinClient() {
    Element('hdnWalkinClient').value = Element('chkWalkinClient').checked ? 'Y' : 'N';
}

// Digits only.
function Text_NumKeyPressIPO(e) {
    var c = KeyCodeOf(e);
    return c < 32 || (c >= 48 && c <= 57);
}

// Letters and digits; allowSpace 1 also allows a space.
function Text_NumAlphaKeyPress(e, allowSpace) {
    var c = KeyCodeOf(e), ch = String.fromCharCode(c);
    return c < 32 || /[0-9A-Za-z]/.test(ch) || (allowSpace == 1 && ch == ' ');
}

// A group chosen: the client id box may be filled in.
function EnableClientTextBx() {
    var t = document.querySelector("input[id$='txtClientId']");
    if (t) {
        t.disabled = false;
        t.focus();
    }
}

// The category chosen in the list, kept in hdChangedCatgry.
function IPOCategoryChanged() {
    Element('hdChangedCatgry').value = Element('ddlIPOCategory').value;
}

// A number with one decimal point and at most the given number of decimals.
function NumDeciKeyPressIPO(e, decimals) {
    e = e || window.event;
    var c = KeyCodeOf(e), t = e.target || e.srcElement;
    if (c < 32) return true;
    if (c == 46) return t.value.indexOf('.') < 0;
    if (c < 48 || c > 57) return false;
    var dot = t.value.indexOf('.');
    return dot < 0 || t.selectionStart <= dot || t.value.length - dot - 1 < parseInt(decimals, 10);
}

// The same, called as (decimals, event) or as (event, decimals).
function NumDeciKeyPress(a, b) {
    return typeof a == 'object' ? NumDeciKeyPressIPO(a, b) : NumDeciKeyPressIPO(b, a);
}

// Quantity = lots x market lot.
function CalculateOrderQuantity(qtyId, quantityId) {
    var quantity = parseInt(TextOf(qtyId), 10) * parseInt(TextOf('lblMktLot'), 10);
    Element(quantityId).innerHTML = isNaN(quantity) ? '' : quantity;
}

// Amount = lots x market lot x price; payable = the amount less the category's discount
// (flag "1": a percentage of the price, else an amount a share).
function CalculateBidValue(qtyId, priceId, amtId, payableId) {
    var quantity = parseInt(TextOf(qtyId), 10) * parseInt(TextOf('lblMktLot'), 10);
    var price = parseFloat(TextOf(priceId));
    var amount = quantity * price;
    var discounts = { '1': ['lblDiscountRetail', 'hdnRetDiscountFlag'], '2': ['lblDiscountNIB', 'hdnNIBDiscountFlag'],
        '3': ['lblDiscountQIB', 'hdnQIBDiscountFlag'], '4': ['lblDiscountEMP', 'hdnEMPDiscountFlag'] };
    var d = discounts[TextOf('ddlIPOCategory')];
    var discount = d ? parseFloat(TextOf(d[0]).replace('%', '')) || 0 : 0;
    var payable = d && TextOf(d[1]) == '1' ? quantity * (price - price * discount / 100) : amount - discount * quantity;
    Element(amtId).innerHTML = isNaN(amount) ? '' : amount.toFixed(2);
    Element(payableId).innerHTML = isNaN(payable) ? '' : payable.toFixed(2);
}

// Bid type 2 (cut-off) bids at the cap price, 3 (partial) at the partial price; both use the
// first bid only. Returns true so that the postback goes on.
function BidTypeChanged(bidType) {
    if (bidType == '2' || bidType == '3') {
        Element('txtPrice1').value = TextOf(bidType == '2' ? 'lblCapPrice' : 'lblPartial');
        var others = ['txtQty2', 'txtQty3', 'txtPrice2', 'txtPrice3'];
        for (var i = 0; i < others.length; i++) {
            if (Element(others[i])) Element(others[i]).value = '';
        }
    }
    return true;
}

// Shows the section of the chosen payment mode: 1 payment gateway, 2 cheque, 3 ASBA.
function PaymentModeChanged() {
    var mode = '', radios = document.getElementsByName('rblPaymentMode');
    for (var i = 0; i < radios.length; i++) {
        if (radios[i].checked) mode = radios[i].value;
    }
    var sections = { '1': ['tdAvailAmtIPO', 'tdLblAvailAmt', 'lnkPG'], '2': ['trMICR', 'trDrawnOnBank'], '3': ['trASBAline1', 'trASBAline2'] };
    for (var m in sections) {
        for (var j = 0; j < sections[m].length; j++) {
            var el = Element(sections[m][j]);
            if (el) el.style.display = m == mode ? '' : 'none';
        }
    }
}

// The PAN verification page, in a new window.
function OpenPanURL(url) {
    window.open(url, '_blank');
}

// A mode chosen in the browser before a postback is shown again after it.
window.addEventListener('load', PaymentModeChanged);
