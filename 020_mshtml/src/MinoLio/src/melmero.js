// Page side of the add-on: the menu item opens the marking dialog; the dialogs open and close.
var melmeroHelper = {
    show: function (id) { document.getElementById(id).style.display = 'block'; },
    hide: function (id) { document.getElementById(id).style.display = 'none'; },
    ERFIDloadDataMain: function () { melmeroHelper.show('MELMERODialogBox'); },
    ERFIDshowReader: function () { melmeroHelper.show('MELMEROReaderDialogBox'); },
    ERFIDshowMessage: function (text) {
        document.getElementById('MELMEROMsgText').innerText = text;
        melmeroHelper.show('MELMEROMsgBox');
    }
};
