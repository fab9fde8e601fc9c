namespace NalogTools.org.gs1ru.gs46 {
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.Diagnostics;
    using System.CodeDom.Compiler;
    using System.ComponentModel;

    [System.Web.Services.WebServiceBindingAttribute(Name="GS1RU_OperationsPortBinding", Namespace="urn:org.gs1ru.gs46.intf")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [GeneratedCodeAttribute("System.Web.Services", "4.6.1038.0")]
    public class GS1RU_Operations : System.Web.Services.Protocols.SoapHttpClientProtocol {
        private System.Threading.SendOrPostCallback GetDictionaryOperationCompleted;
        
        private System.Threading.SendOrPostCallback CheckMemberLoginOperationCompleted;

        private System.Threading.SendOrPostCallback GetMetaInfoOperationCompleted;

        private System.Threading.SendOrPostCallback GetItemByGTINOperationCompleted;

        private System.Threading.SendOrPostCallback GetPartyByGTINOperationCompleted;

        private System.Threading.SendOrPostCallback GetPartyByGLNOperationCompleted;

        private System.Threading.SendOrPostCallback GetPartyByINNOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetFileDataOperationCompleted;

        private System.Threading.SendOrPostCallback GetExtAppOptionsOperationCompleted;

        private System.Threading.SendOrPostCallback GetLastChangedGTINsOperationCompleted;

        private System.Threading.SendOrPostCallback GetLastChangedGTINsWithEntOptionOperationCompleted;

        private System.Threading.SendOrPostCallback GetLastChangedGLNsOperationCompleted;

        private System.Threading.SendOrPostCallback CheckExtAppOptionAccessOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadExtAppChkOptLogOperationCompleted;

        private System.Threading.SendOrPostCallback GetEDIInformationByGLNOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public GS1RU_Operations() {
            this.Url = global::NalogTools.Properties.Settings.Default.NalogTools_org_gs1ru_gs46_GS1RU_Operations;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }

        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public event GetDictionaryCompletedEventHandler GetDictionaryCompleted;
        
        /// <remarks/>
        public event CheckMemberLoginCompletedEventHandler CheckMemberLoginCompleted;
        
        /// <remarks/>
        public event GetMetaInfoCompletedEventHandler GetMetaInfoCompleted;
        
        /// <remarks/>
        public event GetItemByGTINCompletedEventHandler GetItemByGTINCompleted;
        
        /// <remarks/>
        public event GetPartyByGTINCompletedEventHandler GetPartyByGTINCompleted;
        
        /// <remarks/>
        public event GetPartyByGLNCompletedEventHandler GetPartyByGLNCompleted;
        
        /// <remarks/>
        public event GetPartyByINNCompletedEventHandler GetPartyByINNCompleted;
        
        /// <remarks/>
        public event GetFileDataCompletedEventHandler GetFileDataCompleted;
        
        /// <remarks/>
        public event GetExtAppOptionsCompletedEventHandler GetExtAppOptionsCompleted;
        
        /// <remarks/>
        public event GetLastChangedGTINsCompletedEventHandler GetLastChangedGTINsCompleted;
        
        /// <remarks/>
        public event GetLastChangedGTINsWithEntOptionCompletedEventHandler GetLastChangedGTINsWithEntOptionCompleted;
        
        /// <remarks/>
        public event GetLastChangedGLNsCompletedEventHandler GetLastChangedGLNsCompleted;
        
        /// <remarks/>
        public event CheckExtAppOptionAccessCompletedEventHandler CheckExtAppOptionAccessCompleted;
        
        /// <remarks/>
        public event ReadExtAppChkOptLogCompletedEventHandler ReadExtAppChkOptLogCompleted;

        /// <remarks/>
        public event GetEDIInformationByGLNCompletedEventHandler GetEDIInformationByGLNCompleted;

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:org.gs1ru.gs46.intf", ResponseNamespace="urn:org.gs1ru.gs46.intf", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GS46Dictionary")]
        public getDataOperationReturn GetDictionary(string src, [System.Xml.Serialization.XmlElementAttribute("dictId")] string[] dictId, string lang) {
            object[] results = this.Invoke("GetDictionary", new object[] {
                        src,
                        dictId,
                        lang});
            return ((getDataOperationReturn)(results[0]));
        }
        
        /// <remarks/>
        public void GetDictionaryAsync(string src, string[] dictId, string lang) {
            this.GetDictionaryAsync(src, dictId, lang, null);
        }
        
        /// <remarks/>
        public void GetDictionaryAsync(string src, string[] dictId, string lang, object userState) {
            if ((this.GetDictionaryOperationCompleted == null)) {
                this.GetDictionaryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDictionaryOperationCompleted);
            }
            this.InvokeAsync("GetDictionary", new object[] {
                        src,
                        dictId,
                        lang}, this.GetDictionaryOperationCompleted, userState);
        }
        
        private void OnGetDictionaryOperationCompleted(object arg) {
            if ((this.GetDictionaryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDictionaryCompleted(this, new GetDictionaryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:org.gs1ru.gs46.intf", ResponseNamespace="urn:org.gs1ru.gs46.intf", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("Result")]
        public operationResult CheckMemberLogin(string login, string password, [System.Xml.Serialization.XmlElementAttribute("Services")] string[] Services) {
            object[] results = this.Invoke("CheckMemberLogin", new object[] {
                        login,
                        password,
                        Services});
            return ((operationResult)(results[0]));
        }
        
        /// <remarks/>
        public void CheckMemberLoginAsync(string login, string password, string[] Services) {
            this.CheckMemberLoginAsync(login, password, Services, null);
        }
        
        /// <remarks/>
        public void CheckMemberLoginAsync(string login, string password, string[] Services, object userState) {
            if ((this.CheckMemberLoginOperationCompleted == null)) {
                this.CheckMemberLoginOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCheckMemberLoginOperationCompleted);
            }
            this.InvokeAsync("CheckMemberLogin", new object[] {
                        login,
                        password,
                        Services}, this.CheckMemberLoginOperationCompleted, userState);
        }
        
        private void OnCheckMemberLoginOperationCompleted(object arg) {
            if ((this.CheckMemberLoginCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CheckMemberLoginCompleted(this, new CheckMemberLoginCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:org.gs1ru.gs46.intf", ResponseNamespace="urn:org.gs1ru.gs46.intf", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GS46Meta")]
        public getDataOperationReturn GetMetaInfo(string src, [System.Xml.Serialization.XmlElementAttribute("objId")] string[] objId, string lang, string clsid) {
            object[] results = this.Invoke("GetMetaInfo", new object[] {
                        src,
                        objId,
                        lang,
                        clsid});
            return ((getDataOperationReturn)(results[0]));
        }
        
        /// <remarks/>
        public void GetMetaInfoAsync(string src, string[] objId, string lang, string clsid) {
            this.GetMetaInfoAsync(src, objId, lang, clsid, null);
        }
        
        /// <remarks/>
        public void GetMetaInfoAsync(string src, string[] objId, string lang, string clsid, object userState) {
            if ((this.GetMetaInfoOperationCompleted == null)) {
                this.GetMetaInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetMetaInfoOperationCompleted);
            }
            this.InvokeAsync("GetMetaInfo", new object[] {
                        src,
                        objId,
                        lang,
                        clsid}, this.GetMetaInfoOperationCompleted, userState);
        }
        
        private void OnGetMetaInfoOperationCompleted(object arg) {
            if ((this.GetMetaInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetMetaInfoCompleted(this, new GetMetaInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:org.gs1ru.gs46.intf", ResponseNamespace="urn:org.gs1ru.gs46.intf", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GS46Item")]
        public getDataOperationReturn GetItemByGTIN([System.Xml.Serialization.XmlElementAttribute("GTIN")] string[] GTIN, string lang, bool showMeta, bool noCache, bool loadChangeVersion, bool noCascade, bool noGepir) {
            object[] results = this.Invoke("GetItemByGTIN", new object[] {
                        GTIN,
                        lang,
                        showMeta,
                        noCache,
                        loadChangeVersion,
                        noCascade,
                        noGepir});
            return ((getDataOperationReturn)(results[0]));
        }
        
        /// <remarks/>
        public void GetItemByGTINAsync(string[] GTIN, string lang, bool showMeta, bool noCache, bool loadChangeVersion, bool noCascade, bool noGepir) {
            this.GetItemByGTINAsync(GTIN, lang, showMeta, noCache, loadChangeVersion, noCascade, noGepir, null);
        }
        
        /// <remarks/>
        public void GetItemByGTINAsync(string[] GTIN, string lang, bool showMeta, bool noCache, bool loadChangeVersion, bool noCascade, bool noGepir, object userState) {
            if ((this.GetItemByGTINOperationCompleted == null)) {
                this.GetItemByGTINOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetItemByGTINOperationCompleted);
            }
            this.InvokeAsync("GetItemByGTIN", new object[] {
                        GTIN,
                        lang,
                        showMeta,
                        noCache,
                        loadChangeVersion,
                        noCascade,
                        noGepir}, this.GetItemByGTINOperationCompleted, userState);
        }
        
        private void OnGetItemByGTINOperationCompleted(object arg) {
            if ((this.GetItemByGTINCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetItemByGTINCompleted(this, new GetItemByGTINCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:org.gs1ru.gs46.intf", ResponseNamespace="urn:org.gs1ru.gs46.intf", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GS46Party")]
        public getDataOperationReturn GetPartyByGTIN([System.Xml.Serialization.XmlElementAttribute("GTIN")] string[] GTIN, string lang, bool showMeta, [System.Xml.Serialization.XmlElementAttribute("subobjects")] string[] subobjects, bool noCache) {
            object[] results = this.Invoke("GetPartyByGTIN", new object[] {
                        GTIN,
                        lang,
                        showMeta,
                        subobjects,
                        noCache});
            return ((getDataOperationReturn)(results[0]));
        }
        
        /// <remarks/>
        public void GetPartyByGTINAsync(string[] GTIN, string lang, bool showMeta, string[] subobjects, bool noCache) {
            this.GetPartyByGTINAsync(GTIN, lang, showMeta, subobjects, noCache, null);
        }
        
        /// <remarks/>
        public void GetPartyByGTINAsync(string[] GTIN, string lang, bool showMeta, string[] subobjects, bool noCache, object userState) {
            if ((this.GetPartyByGTINOperationCompleted == null)) {
                this.GetPartyByGTINOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetPartyByGTINOperationCompleted);
            }
            this.InvokeAsync("GetPartyByGTIN", new object[] {
                        GTIN,
                        lang,
                        showMeta,
                        subobjects,
                        noCache}, this.GetPartyByGTINOperationCompleted, userState);
        }
        
        private void OnGetPartyByGTINOperationCompleted(object arg) {
            if ((this.GetPartyByGTINCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetPartyByGTINCompleted(this, new GetPartyByGTINCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:org.gs1ru.gs46.intf", ResponseNamespace="urn:org.gs1ru.gs46.intf", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GS46Party")]
        public getDataOperationReturn GetPartyByGLN([System.Xml.Serialization.XmlElementAttribute("GLN")] string[] GLN, string lang, bool showMeta, [System.Xml.Serialization.XmlElementAttribute("subobjects")] string[] subobjects, bool noCache) {
            object[] results = this.Invoke("GetPartyByGLN", new object[] {
                        GLN,
                        lang,
                        showMeta,
                        subobjects,
                        noCache});
            return ((getDataOperationReturn)(results[0]));
        }
        
        /// <remarks/>
        public void GetPartyByGLNAsync(string[] GLN, string lang, bool showMeta, string[] subobjects, bool noCache) {
            this.GetPartyByGLNAsync(GLN, lang, showMeta, subobjects, noCache, null);
        }
        
        /// <remarks/>
        public void GetPartyByGLNAsync(string[] GLN, string lang, bool showMeta, string[] subobjects, bool noCache, object userState) {
            if ((this.GetPartyByGLNOperationCompleted == null)) {
                this.GetPartyByGLNOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetPartyByGLNOperationCompleted);
            }
            this.InvokeAsync("GetPartyByGLN", new object[] {
                        GLN,
                        lang,
                        showMeta,
                        subobjects,
                        noCache}, this.GetPartyByGLNOperationCompleted, userState);
        }
        
        private void OnGetPartyByGLNOperationCompleted(object arg) {
            if ((this.GetPartyByGLNCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetPartyByGLNCompleted(this, new GetPartyByGLNCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:org.gs1ru.gs46.intf", ResponseNamespace="urn:org.gs1ru.gs46.intf", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GS46Party")]
        public getDataOperationReturn GetPartyByINN([System.Xml.Serialization.XmlElementAttribute("INN")] string[] INN, string lang, bool showMeta, [System.Xml.Serialization.XmlElementAttribute("subobjects")] string[] subobjects, bool noCache) {
            object[] results = this.Invoke("GetPartyByINN", new object[] {
                        INN,
                        lang,
                        showMeta,
                        subobjects,
                        noCache});
            return ((getDataOperationReturn)(results[0]));
        }
        
        /// <remarks/>
        public void GetPartyByINNAsync(string[] INN, string lang, bool showMeta, string[] subobjects, bool noCache) {
            this.GetPartyByINNAsync(INN, lang, showMeta, subobjects, noCache, null);
        }
        
        /// <remarks/>
        public void GetPartyByINNAsync(string[] INN, string lang, bool showMeta, string[] subobjects, bool noCache, object userState) {
            if ((this.GetPartyByINNOperationCompleted == null)) {
                this.GetPartyByINNOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetPartyByINNOperationCompleted);
            }
            this.InvokeAsync("GetPartyByINN", new object[] {
                        INN,
                        lang,
                        showMeta,
                        subobjects,
                        noCache}, this.GetPartyByINNOperationCompleted, userState);
        }
        
        private void OnGetPartyByINNOperationCompleted(object arg) {
            if ((this.GetPartyByINNCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetPartyByINNCompleted(this, new GetPartyByINNCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:org.gs1ru.gs46.intf", ResponseNamespace="urn:org.gs1ru.gs46.intf", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("FileData")]
        public fileData GetFileData(string src, long idRecord, [System.Xml.Serialization.XmlIgnoreAttribute()] bool idRecordSpecified, string dataObjectId, string baseAttrId, bool no_cache) {
            object[] results = this.Invoke("GetFileData", new object[] {
                        src,
                        idRecord,
                        idRecordSpecified,
                        dataObjectId,
                        baseAttrId,
                        no_cache});
            return ((fileData)(results[0]));
        }
        
        /// <remarks/>
        public void GetFileDataAsync(string src, long idRecord, bool idRecordSpecified, string dataObjectId, string baseAttrId, bool no_cache) {
            this.GetFileDataAsync(src, idRecord, idRecordSpecified, dataObjectId, baseAttrId, no_cache, null);
        }
        
        /// <remarks/>
        public void GetFileDataAsync(string src, long idRecord, bool idRecordSpecified, string dataObjectId, string baseAttrId, bool no_cache, object userState) {
            if ((this.GetFileDataOperationCompleted == null)) {
                this.GetFileDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFileDataOperationCompleted);
            }
            this.InvokeAsync("GetFileData", new object[] {
                        src,
                        idRecord,
                        idRecordSpecified,
                        dataObjectId,
                        baseAttrId,
                        no_cache}, this.GetFileDataOperationCompleted, userState);
        }
        
        private void OnGetFileDataOperationCompleted(object arg) {
            if ((this.GetFileDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetFileDataCompleted(this, new GetFileDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:org.gs1ru.gs46.intf", ResponseNamespace="urn:org.gs1ru.gs46.intf", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("option")]
        public extAppAccessOption[] GetExtAppOptions(string gln, string ent_name, string app_name) {
            object[] results = this.Invoke("GetExtAppOptions", new object[] {
                        gln,
                        ent_name,
                        app_name});
            return ((extAppAccessOption[])(results[0]));
        }
        
        /// <remarks/>
        public void GetExtAppOptionsAsync(string gln, string ent_name, string app_name) {
            this.GetExtAppOptionsAsync(gln, ent_name, app_name, null);
        }
        
        /// <remarks/>
        public void GetExtAppOptionsAsync(string gln, string ent_name, string app_name, object userState) {
            if ((this.GetExtAppOptionsOperationCompleted == null)) {
                this.GetExtAppOptionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetExtAppOptionsOperationCompleted);
            }
            this.InvokeAsync("GetExtAppOptions", new object[] {
                        gln,
                        ent_name,
                        app_name}, this.GetExtAppOptionsOperationCompleted, userState);
        }
        
        private void OnGetExtAppOptionsOperationCompleted(object arg) {
            if ((this.GetExtAppOptionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetExtAppOptionsCompleted(this, new GetExtAppOptionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:org.gs1ru.gs46.intf", ResponseNamespace="urn:org.gs1ru.gs46.intf", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("OperationResult")]
        public gtinList GetLastChangedGTINs(string gln, System.DateTime fromDate, [System.Xml.Serialization.XmlIgnoreAttribute()] bool fromDateSpecified) {
            object[] results = this.Invoke("GetLastChangedGTINs", new object[] {
                        gln,
                        fromDate,
                        fromDateSpecified});
            return ((gtinList)(results[0]));
        }
        
        /// <remarks/>
        public void GetLastChangedGTINsAsync(string gln, System.DateTime fromDate, bool fromDateSpecified) {
            this.GetLastChangedGTINsAsync(gln, fromDate, fromDateSpecified, null);
        }
        
        /// <remarks/>
        public void GetLastChangedGTINsAsync(string gln, System.DateTime fromDate, bool fromDateSpecified, object userState) {
            if ((this.GetLastChangedGTINsOperationCompleted == null)) {
                this.GetLastChangedGTINsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLastChangedGTINsOperationCompleted);
            }
            this.InvokeAsync("GetLastChangedGTINs", new object[] {
                        gln,
                        fromDate,
                        fromDateSpecified}, this.GetLastChangedGTINsOperationCompleted, userState);
        }
        
        private void OnGetLastChangedGTINsOperationCompleted(object arg) {
            if ((this.GetLastChangedGTINsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetLastChangedGTINsCompleted(this, new GetLastChangedGTINsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:org.gs1ru.gs46.intf", ResponseNamespace="urn:org.gs1ru.gs46.intf", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("OperationResult")]
        public gtinList GetLastChangedGTINsWithEntOption(entOption option, System.DateTime fromDate, [System.Xml.Serialization.XmlIgnoreAttribute()] bool fromDateSpecified) {
            object[] results = this.Invoke("GetLastChangedGTINsWithEntOption", new object[] {
                        option,
                        fromDate,
                        fromDateSpecified});
            return ((gtinList)(results[0]));
        }
        
        /// <remarks/>
        public void GetLastChangedGTINsWithEntOptionAsync(entOption option, System.DateTime fromDate, bool fromDateSpecified) {
            this.GetLastChangedGTINsWithEntOptionAsync(option, fromDate, fromDateSpecified, null);
        }
        
        /// <remarks/>
        public void GetLastChangedGTINsWithEntOptionAsync(entOption option, System.DateTime fromDate, bool fromDateSpecified, object userState) {
            if ((this.GetLastChangedGTINsWithEntOptionOperationCompleted == null)) {
                this.GetLastChangedGTINsWithEntOptionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLastChangedGTINsWithEntOptionOperationCompleted);
            }
            this.InvokeAsync("GetLastChangedGTINsWithEntOption", new object[] {
                        option,
                        fromDate,
                        fromDateSpecified}, this.GetLastChangedGTINsWithEntOptionOperationCompleted, userState);
        }
        
        private void OnGetLastChangedGTINsWithEntOptionOperationCompleted(object arg) {
            if ((this.GetLastChangedGTINsWithEntOptionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetLastChangedGTINsWithEntOptionCompleted(this, new GetLastChangedGTINsWithEntOptionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:org.gs1ru.gs46.intf", ResponseNamespace="urn:org.gs1ru.gs46.intf", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("OperationResult")]
        public glnList GetLastChangedGLNs(System.DateTime fromDate, [System.Xml.Serialization.XmlIgnoreAttribute()] bool fromDateSpecified) {
            object[] results = this.Invoke("GetLastChangedGLNs", new object[] {
                        fromDate,
                        fromDateSpecified});
            return ((glnList)(results[0]));
        }
        
        /// <remarks/>
        public void GetLastChangedGLNsAsync(System.DateTime fromDate, bool fromDateSpecified) {
            this.GetLastChangedGLNsAsync(fromDate, fromDateSpecified, null);
        }
        
        /// <remarks/>
        public void GetLastChangedGLNsAsync(System.DateTime fromDate, bool fromDateSpecified, object userState) {
            if ((this.GetLastChangedGLNsOperationCompleted == null)) {
                this.GetLastChangedGLNsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLastChangedGLNsOperationCompleted);
            }
            this.InvokeAsync("GetLastChangedGLNs", new object[] {
                        fromDate,
                        fromDateSpecified}, this.GetLastChangedGLNsOperationCompleted, userState);
        }
        
        private void OnGetLastChangedGLNsOperationCompleted(object arg) {
            if ((this.GetLastChangedGLNsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetLastChangedGLNsCompleted(this, new GetLastChangedGLNsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:org.gs1ru.gs46.intf", ResponseNamespace="urn:org.gs1ru.gs46.intf", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("Status")]
        public string CheckExtAppOptionAccess(string gln, string ent_name, string app_name, string app_option) {
            object[] results = this.Invoke("CheckExtAppOptionAccess", new object[] {
                        gln,
                        ent_name,
                        app_name,
                        app_option});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void CheckExtAppOptionAccessAsync(string gln, string ent_name, string app_name, string app_option) {
            this.CheckExtAppOptionAccessAsync(gln, ent_name, app_name, app_option, null);
        }
        
        /// <remarks/>
        public void CheckExtAppOptionAccessAsync(string gln, string ent_name, string app_name, string app_option, object userState) {
            if ((this.CheckExtAppOptionAccessOperationCompleted == null)) {
                this.CheckExtAppOptionAccessOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCheckExtAppOptionAccessOperationCompleted);
            }
            this.InvokeAsync("CheckExtAppOptionAccess", new object[] {
                        gln,
                        ent_name,
                        app_name,
                        app_option}, this.CheckExtAppOptionAccessOperationCompleted, userState);
        }
        
        private void OnCheckExtAppOptionAccessOperationCompleted(object arg) {
            if ((this.CheckExtAppOptionAccessCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CheckExtAppOptionAccessCompleted(this, new CheckExtAppOptionAccessCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:org.gs1ru.gs46.intf", ResponseNamespace="urn:org.gs1ru.gs46.intf", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("line")]
        public extAppChkOptLog[] ReadExtAppChkOptLog(string src, System.DateTime from, [System.Xml.Serialization.XmlIgnoreAttribute()] bool fromSpecified, System.DateTime to, [System.Xml.Serialization.XmlIgnoreAttribute()] bool toSpecified, string app_name) {
            object[] results = this.Invoke("ReadExtAppChkOptLog", new object[] {
                        src,
                        from,
                        fromSpecified,
                        to,
                        toSpecified,
                        app_name});
            return ((extAppChkOptLog[])(results[0]));
        }
        
        /// <remarks/>
        public void ReadExtAppChkOptLogAsync(string src, System.DateTime from, bool fromSpecified, System.DateTime to, bool toSpecified, string app_name) {
            this.ReadExtAppChkOptLogAsync(src, from, fromSpecified, to, toSpecified, app_name, null);
        }
        
        /// <remarks/>
        public void ReadExtAppChkOptLogAsync(string src, System.DateTime from, bool fromSpecified, System.DateTime to, bool toSpecified, string app_name, object userState) {
            if ((this.ReadExtAppChkOptLogOperationCompleted == null)) {
                this.ReadExtAppChkOptLogOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadExtAppChkOptLogOperationCompleted);
            }
            this.InvokeAsync("ReadExtAppChkOptLog", new object[] {
                        src,
                        from,
                        fromSpecified,
                        to,
                        toSpecified,
                        app_name}, this.ReadExtAppChkOptLogOperationCompleted, userState);
        }
        
        private void OnReadExtAppChkOptLogOperationCompleted(object arg) {
            if ((this.ReadExtAppChkOptLogCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadExtAppChkOptLogCompleted(this, new ReadExtAppChkOptLogCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("GetEDIInformationByGLN", RequestNamespace="urn:org.gs1ru.gs46.intf", ResponseNamespace="urn:org.gs1ru.gs46.intf", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("EDIInformation")]
        public getDataOperationReturn GetEDIInformationByGLN([System.Xml.Serialization.XmlElementAttribute("GLN")] string[] GLN, string lang, bool showMeta) {
            object[] results = this.Invoke("GetEDIInformationByGLN", new object[] {
                        GLN,
                        lang,
                        showMeta});
            return ((getDataOperationReturn)(results[0]));
        }
        
        /// <remarks/>
        public void GetEDIInformationByGLNAsync(string[] GLN, string lang, bool showMeta) {
            this.GetEDIInformationByGLNAsync(GLN, lang, showMeta, null);
        }
        
        /// <remarks/>
        public void GetEDIInformationByGLNAsync(string[] GLN, string lang, bool showMeta, object userState) {
            if ((this.GetEDIInformationByGLNOperationCompleted == null)) {
                this.GetEDIInformationByGLNOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetEDIInformationByGLNOperationCompleted);
            }
            this.InvokeAsync("GetEDIInformationByGLN", new object[] {
                        GLN,
                        lang,
                        showMeta}, this.GetEDIInformationByGLNOperationCompleted, userState);
        }
        
        private void OnGetEDIInformationByGLNOperationCompleted(object arg) {
            if ((this.GetEDIInformationByGLNCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetEDIInformationByGLNCompleted(this, new GetEDIInformationByGLNCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
}
