namespace MELMERO.nalog.kiz {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class temp_export {
        private string _sender_gln;
        private temp_exportDirection _direction;
        private fts_gtd_info_type _fts_gtd_info;
        private System.Collections.Generic.List<sign_ids_type> _details;
        private int _action_id;
        public temp_export() {
            _details = new System.Collections.Generic.List<sign_ids_type>();
            _fts_gtd_info = new fts_gtd_info_type();
            _direction = new temp_exportDirection();
            _action_id = 42;
        }
        public string sender_gln {
            get {
                return this._sender_gln;
            }
            set {
                this._sender_gln = value;
            }
        }
        public temp_exportDirection direction {
            get {
                return this._direction;
            }
            set {
                this._direction = value;
            }
        }
        public fts_gtd_info_type fts_gtd_info {
            get {
                return this._fts_gtd_info;
            }
            set {
                this._fts_gtd_info = value;
            }
        }
        [System.Xml.Serialization.XmlArrayItemAttribute("sign", IsNullable=false)]
        public System.Collections.Generic.List<sign_ids_type> details {
            get {
                return this._details;
            }
            set {
                this._details = value;
            }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int action_id {
            get {
                return this._action_id;
            }
            set {
                this._action_id = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class temp_exportDirection {
        
        private string _item;
        
        private ItemChoiceType5 _itemElementName;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("receiver_name", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("sender_name", typeof(string))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
        public string Item {
            get {
                return this._item;
            }
            set {
                this._item = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemChoiceType5 ItemElementName {
            get {
                return this._itemElementName;
            }
            set {
                this._itemElementName = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class export_sale {
        private string _sender_gln;
        private export_saleTransborder_info _transborder_info;
        private System.DateTime _export_date;
        private string _export_doc_num;
        private System.DateTime _export_doc_date;
        private System.Collections.Generic.List<string> _exports;
        private int _action_id;
        public export_sale() {
            _exports = new System.Collections.Generic.List<string>();
            _transborder_info = new export_saleTransborder_info();
            _action_id = 41;
        }
        public string sender_gln {
            get {
                return this._sender_gln;
            }
            set {
                this._sender_gln = value;
            }
        }
        public export_saleTransborder_info transborder_info {
            get {
                return this._transborder_info;
            }
            set {
                this._transborder_info = value;
            }
        }
        public System.DateTime export_date {
            get {
                return this._export_date;
            }
            set {
                this._export_date = value;
            }
        }
        public string export_doc_num {
            get {
                return this._export_doc_num;
            }
            set {
                this._export_doc_num = value;
            }
        }
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime export_doc_date {
            get {
                return this._export_doc_date;
            }
            set {
                this._export_doc_date = value;
            }
        }
        [System.Xml.Serialization.XmlArrayItemAttribute("sign_num", IsNullable=false)]
        public System.Collections.Generic.List<string> exports {
            get {
                return this._exports;
            }
            set {
                this._exports = value;
            }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int action_id {
            get {
                return this._action_id;
            }
            set {
                this._action_id = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class export_saleTransborder_info {
        
        private string _country;
        
        private string _org_name;
        
        private string _org_number;
        
        private string _org_address;
        
        /// <remarks/>
        public string country {
            get {
                return this._country;
            }
            set {
                this._country = value;
            }
        }
        
        /// <remarks/>
        public string org_name {
            get {
                return this._org_name;
            }
            set {
                this._org_name = value;
            }
        }
        
        /// <remarks/>
        public string org_number {
            get {
                return this._org_number;
            }
            set {
                this._org_number = value;
            }
        }
        
        /// <remarks/>
        public string org_address {
            get {
                return this._org_address;
            }
            set {
                this._org_address = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class retail_sale {
        private string _sender_gln;
        private System.Collections.Generic.List<retail_saleDetail> _sales;
        private int _action_id;
        public retail_sale() {
            _sales = new System.Collections.Generic.List<retail_saleDetail>();
            _action_id = 40;
        }
        public string sender_gln {
            get {
                return this._sender_gln;
            }
            set {
                this._sender_gln = value;
            }
        }
        [System.Xml.Serialization.XmlArrayItemAttribute("detail", IsNullable=false)]
        public System.Collections.Generic.List<retail_saleDetail> sales {
            get {
                return this._sales;
            }
            set {
                this._sales = value;
            }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int action_id {
            get {
                return this._action_id;
            }
            set {
                this._action_id = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class retail_saleDetail {
        
        private string _sign_num;
        
        private decimal _cost;
        
        private decimal _vat_value;
        
        private System.DateTime _sale_time;
        
        private System.Collections.Generic.List<retail_saleDetailDoc> _sale_docs;
        public retail_saleDetail() {
            _sale_docs = new System.Collections.Generic.List<retail_saleDetailDoc>();
        }
        
        /// <remarks/>
        public string sign_num {
            get {
                return this._sign_num;
            }
            set {
                this._sign_num = value;
            }
        }
        
        /// <remarks/>
        public decimal cost {
            get {
                return this._cost;
            }
            set {
                this._cost = value;
            }
        }
        
        /// <remarks/>
        public decimal vat_value {
            get {
                return this._vat_value;
            }
            set {
                this._vat_value = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime sale_time {
            get {
                return this._sale_time;
            }
            set {
                this._sale_time = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("doc", IsNullable=false)]
        public System.Collections.Generic.List<retail_saleDetailDoc> sale_docs {
            get {
                return this._sale_docs;
            }
            set {
                this._sale_docs = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class retail_saleDetailDoc {
        
        private int _doc_type;
        
        private string _doc_name;
        
        private string _doc_number;
        
        private System.DateTime _doc_date;
        
        /// <remarks/>
        public int doc_type {
            get {
                return this._doc_type;
            }
            set {
                this._doc_type = value;
            }
        }
        
        /// <remarks/>
        public string doc_name {
            get {
                return this._doc_name;
            }
            set {
                this._doc_name = value;
            }
        }
        
        /// <remarks/>
        public string doc_number {
            get {
                return this._doc_number;
            }
            set {
                this._doc_number = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime doc_date {
            get {
                return this._doc_date;
            }
            set {
                this._doc_date = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class undefined_order {
        private string _sender_gln;
        private string _sender_kpp;
        private undefined_orderSubject _subject;
        private System.DateTime _move_date;
        private string _move_doc_num;
        private System.DateTime _move_doc_date;
        private int _turnover_type;
        private System.Collections.Generic.List<undefined_orderSign> _order_details;
        private int _action_id;
        public undefined_order() {
            _order_details = new System.Collections.Generic.List<undefined_orderSign>();
            _subject = new undefined_orderSubject();
            _action_id = 34;
        }
        public string sender_gln {
            get {
                return this._sender_gln;
            }
            set {
                this._sender_gln = value;
            }
        }

        public string sender_kpp
        {
            get
            {
                return this._sender_kpp;
            }
            set
            {
                this._sender_kpp = value;
            }
        }
        public undefined_orderSubject subject {
            get {
                return this._subject;
            }
            set {
                this._subject = value;
            }
        }
        public System.DateTime move_date {
            get {
                return this._move_date;
            }
            set {
                this._move_date = value;
            }
        }
        public string move_doc_num {
            get {
                return this._move_doc_num;
            }
            set {
                this._move_doc_num = value;
            }
        }
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime move_doc_date {
            get {
                return this._move_doc_date;
            }
            set {
                this._move_doc_date = value;
            }
        }
        public int turnover_type {
            get {
                return this._turnover_type;
            }
            set {
                this._turnover_type = value;
            }
        }
        [System.Xml.Serialization.XmlArrayItemAttribute("sign", IsNullable=false)]
        public System.Collections.Generic.List<undefined_orderSign> order_details {
            get {
                return this._order_details;
            }
            set {
                this._order_details = value;
            }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int action_id {
            get {
                return this._action_id;
            }
            set {
                this._action_id = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class undefined_orderSubject {
        
        private string _organisation_name;
        
        /// <remarks/>
        public string organisation_name {
            get {
                return this._organisation_name;
            }
            set {
                this._organisation_name = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("fl", typeof(undefined_orderSubjectFL))]
        [System.Xml.Serialization.XmlElementAttribute("ul", typeof(undefined_orderSubjectUL))]
        public object Item {
            get {
                return this._item;
            }
            set {
                this._item = value;
            }
        }

        private object _item;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class undefined_orderSubjectFL {
        
        private string _inn;
        
        /// <remarks/>
        public string inn {
            get {
                return this._inn;
            }
            set {
                this._inn = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class undefined_orderSubjectUL {
        
        private string _inn;
        
        private string _kpp;
        
        /// <remarks/>
        public string inn {
            get {
                return this._inn;
            }
            set {
                this._inn = value;
            }
        }
        
        /// <remarks/>
        public string kpp {
            get {
                return this._kpp;
            }
            set {
                this._kpp = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class undefined_orderSign : sign_ids_type {
        
        private decimal _cost;
        
        private decimal _vat_value;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal cost {
            get {
                return this._cost;
            }
            set {
                this._cost = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal vat_value {
            get {
                return this._vat_value;
            }
            set {
                this._vat_value = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class move_order_commit {
        private string _sender_gln;
        private int _move_order_id;
        private string _commit_doc_num;
        private System.DateTime _commit_doc_date;
        private int _action_id;
        public move_order_commit() {
            _action_id = 33;
        }
        public string sender_gln {
            get {
                return this._sender_gln;
            }
            set {
                this._sender_gln = value;
            }
        }
        public int move_order_id {
            get {
                return this._move_order_id;
            }
            set {
                this._move_order_id = value;
            }
        }
        public string commit_doc_num {
            get {
                return this._commit_doc_num;
            }
            set {
                this._commit_doc_num = value;
            }
        }
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime commit_doc_date {
            get {
                return this._commit_doc_date;
            }
            set {
                this._commit_doc_date = value;
            }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int action_id {
            get {
                return this._action_id;
            }
            set {
                this._action_id = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class move_commit_signs {
        private string _sender_gln;
        private int _move_order_id;
        private System.DateTime _receive_date;
        private System.Collections.Generic.List<sign_ids_type> _details;
        private int _action_id;
        public move_commit_signs() {
            _details = new System.Collections.Generic.List<sign_ids_type>();
            _action_id = 32;
        }
        public string sender_gln {
            get {
                return this._sender_gln;
            }
            set {
                this._sender_gln = value;
            }
        }
        public int move_order_id {
            get {
                return this._move_order_id;
            }
            set {
                this._move_order_id = value;
            }
        }
        public System.DateTime receive_date {
            get {
                return this._receive_date;
            }
            set {
                this._receive_date = value;
            }
        }
        [System.Xml.Serialization.XmlArrayItemAttribute("sign", IsNullable=false)]
        public System.Collections.Generic.List<sign_ids_type> details {
            get {
                return this._details;
            }
            set {
                this._details = value;
            }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int action_id {
            get {
                return this._action_id;
            }
            set {
                this._action_id = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class move_order_cancel {
        private string _sender_gln;
        private int _move_order_id;
        private int _action_id;
        public move_order_cancel() {
            _action_id = 31;
        }
        public string sender_gln {
            get {
                return this._sender_gln;
            }
            set {
                this._sender_gln = value;
            }
        }
        public int move_order_id {
            get {
                return this._move_order_id;
            }
            set {
                this._move_order_id = value;
            }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int action_id {
            get {
                return this._action_id;
            }
            set {
                this._action_id = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class move_order {
        private string _sender_gln;
        private string _sender_kpp;
        private string _receiver_gln;
        private string _receiver_kpp;
        private System.DateTime _move_date;
        private string _move_doc_num;
        private System.DateTime _move_doc_date;
        private int _turnover_type;
        private System.Collections.Generic.List<move_orderSign> _order_details;
        private int _action_id;
        public move_order() {
            _order_details = new System.Collections.Generic.List<move_orderSign>();
            _action_id = 30;
        }
        public string sender_gln {
            get {
                return this._sender_gln;
            }
            set {
                this._sender_gln = value;
            }
        }

        public string sender_kpp
        {
            get
            {
                return this._sender_kpp;
            }
            set
            {
                this._sender_kpp = value;
            }
        }

        public string receiver_gln {
            get {
                return this._receiver_gln;
            }
            set {
                this._receiver_gln = value;
            }
        }

        public string receiver_kpp
        {
            get
            {
                return this._receiver_kpp;
            }
            set
            {
                this._receiver_kpp = value;
            }
        }

        public System.DateTime move_date {
            get {
                return this._move_date;
            }
            set {
                this._move_date = value;
            }
        }
        public string move_doc_num {
            get {
                return this._move_doc_num;
            }
            set {
                this._move_doc_num = value;
            }
        }
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime move_doc_date {
            get {
                return this._move_doc_date;
            }
            set {
                this._move_doc_date = value;
            }
        }
        public int turnover_type {
            get {
                return this._turnover_type;
            }
            set {
                this._turnover_type = value;
            }
        }
        [System.Xml.Serialization.XmlArrayItemAttribute("sign", IsNullable=false)]
        public System.Collections.Generic.List<move_orderSign> order_details {
            get {
                return this._order_details;
            }
            set {
                this._order_details = value;
            }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int action_id {
            get {
                return this._action_id;
            }
            set {
                this._action_id = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class move_orderSign : sign_ids_type {
        
        private decimal _cost;
        
        private decimal _vat_value;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal cost {
            get {
                return this._cost;
            }
            set {
                this._cost = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal vat_value {
            get {
                return this._vat_value;
            }
            set {
                this._vat_value = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class return_signs {
        private string _sender_gln;
        private string _return_doc_num;
        private System.DateTime _return_doc_date;
        private System.DateTime _return_date;
        private return_signsReturns _returns;
        private int _action_id;
        public return_signs() {
            _returns = new return_signsReturns();
            _action_id = 23;
        }
        public string sender_gln {
            get {
                return this._sender_gln;
            }
            set {
                this._sender_gln = value;
            }
        }
        public string return_doc_num {
            get {
                return this._return_doc_num;
            }
            set {
                this._return_doc_num = value;
            }
        }
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime return_doc_date {
            get {
                return this._return_doc_date;
            }
            set {
                this._return_doc_date = value;
            }
        }
        public System.DateTime return_date {
            get {
                return this._return_date;
            }
            set {
                this._return_date = value;
            }
        }
        public return_signsReturns returns {
            get {
                return this._returns;
            }
            set {
                this._returns = value;
            }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int action_id {
            get {
                return this._action_id;
            }
            set {
                this._action_id = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class return_signsReturns {
        public return_signsReturns() {
            _signs = new System.Collections.Generic.List<sign_summary_type>();
        }

        private System.Collections.Generic.List<sign_summary_type> _signs;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("sign", IsNullable=false)]
        public System.Collections.Generic.List<sign_summary_type> signs {
            get {
                return this._signs;
            }
            set {
                this._signs = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class sign_summary_type {
        private string _item;
        private ItemChoiceType4 _itemElementName;
        [System.Xml.Serialization.XmlElementAttribute("sign_num", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("sign_sgtin", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("sign_tid", typeof(string))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
        public string Item {
            get {
                return this._item;
            }
            set {
                this._item = value;
            }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemChoiceType4 ItemElementName {
            get {
                return this._itemElementName;
            }
            set {
                this._itemElementName = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class reject_signs {
        private string _sender_gln;
        private string _reject_doc_num;
        private System.DateTime _reject_doc_date;
        private System.DateTime _reject_date;
        private System.Collections.Generic.List<reject_signsBy_reason> _rejects;
        private int _action_id;
        public reject_signs() {
            _rejects = new System.Collections.Generic.List<reject_signsBy_reason>();
            _action_id = 22;
        }
        public string sender_gln {
            get {
                return this._sender_gln;
            }
            set {
                this._sender_gln = value;
            }
        }
        public string reject_doc_num {
            get {
                return this._reject_doc_num;
            }
            set {
                this._reject_doc_num = value;
            }
        }
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime reject_doc_date {
            get {
                return this._reject_doc_date;
            }
            set {
                this._reject_doc_date = value;
            }
        }
        public System.DateTime reject_date {
            get {
                return this._reject_date;
            }
            set {
                this._reject_date = value;
            }
        }
        [System.Xml.Serialization.XmlArrayItemAttribute("by_reason", IsNullable=false)]
        public System.Collections.Generic.List<reject_signsBy_reason> rejects {
            get {
                return this._rejects;
            }
            set {
                this._rejects = value;
            }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int action_id {
            get {
                return this._action_id;
            }
            set {
                this._action_id = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class reject_signsBy_reason {
        public reject_signsBy_reason() {
            _signs = new System.Collections.Generic.List<sign_summary_type>();
        }

        private int _reject_reason;
        private System.Collections.Generic.List<sign_summary_type> _signs;
        /// <remarks/>
        public int reject_reason {
            get {
                return this._reject_reason;
            }
            set {
                this._reject_reason = value;
            }
        }
        [System.Xml.Serialization.XmlArrayItemAttribute("sign", IsNullable=false)]
        public System.Collections.Generic.List<sign_summary_type> signs {
            get {
                return this._signs;
            }
            set {
                this._signs = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class unify_common_signs : EntityBase<unify_common_signs> {
        private string _sender_gln;
        private System.DateTime _unify_date;
        private System.Collections.Generic.List<unify_common_signsBy_gtin> _unifies;
        private int _action_id;
        public unify_common_signs() {
            _unifies = new System.Collections.Generic.List<unify_common_signsBy_gtin>();
            _action_id = 21;
        }
        public string sender_gln {
            get {
                return this._sender_gln;
            }
            set {
                this._sender_gln = value;
            }
        }
        public System.DateTime unify_date {
            get {
                return this._unify_date;
            }
            set {
                this._unify_date = value;
            }
        }
        [System.Xml.Serialization.XmlArrayItemAttribute("by_gtin", IsNullable=false)]
        public System.Collections.Generic.List<unify_common_signsBy_gtin> unifies {
            get {
                return this._unifies;
            }
            set {
                this._unifies = value;
            }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int action_id {
            get {
                return this._action_id;
            }
            set {
                this._action_id = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class unify_common_signsBy_gtin {
        public unify_common_signsBy_gtin() {
            _union = new System.Collections.Generic.List<unify_common_signsBy_gtinUnion>();
        }

        private string _sign_gtin;
        private System.Collections.Generic.List<unify_common_signsBy_gtinUnion> _union;
        /// <remarks/>
        public string sign_gtin {
            get {
                return this._sign_gtin;
            }
            set {
                this._sign_gtin = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("union")]
        public System.Collections.Generic.List<unify_common_signsBy_gtinUnion> union {
            get {
                return this._union;
            }
            set {
                this._union = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class unify_common_signsBy_gtinUnion {
        
        private string _gs1_sgtin;
        
        private string _item;
        
        private ItemChoiceType3 _itemElementName;
        
        private string _ePC;
        
        private int _product_type;
        
        /// <remarks/>
        public string gs1_sgtin {
            get {
                return this._gs1_sgtin;
            }
            set {
                this._gs1_sgtin = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("TID", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("sign_num", typeof(string))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
        public string Item {
            get {
                return this._item;
            }
            set {
                this._item = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemChoiceType3 ItemElementName {
            get {
                return this._itemElementName;
            }
            set {
                this._itemElementName = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string EPC {
            get {
                return this._ePC;
            }
            set {
                this._ePC = value;
            }
        }
        
        /// <remarks/>
        public int product_type {
            get {
                return this._product_type;
            }
            set {
                this._product_type = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class unify_self_signs {
        private string _sender_gln;
        private System.DateTime _unify_date;
        private System.Collections.Generic.List<unify_self_signsBy_gtin> _unifies;
        private int _action_id;
        public unify_self_signs() {
            _unifies = new System.Collections.Generic.List<unify_self_signsBy_gtin>();
            _action_id = 20;
        }
        public string sender_gln {
            get {
                return this._sender_gln;
            }
            set {
                this._sender_gln = value;
            }
        }
        public System.DateTime unify_date {
            get {
                return this._unify_date;
            }
            set {
                this._unify_date = value;
            }
        }
        [System.Xml.Serialization.XmlArrayItemAttribute("by_gtin", IsNullable=false)]
        public System.Collections.Generic.List<unify_self_signsBy_gtin> unifies {
            get {
                return this._unifies;
            }
            set {
                this._unifies = value;
            }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int action_id {
            get {
                return this._action_id;
            }
            set {
                this._action_id = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class unify_self_signsBy_gtin {
        public unify_self_signsBy_gtin() {
            _union = new System.Collections.Generic.List<unify_self_signsBy_gtinUnion>();
        }

        private string _sign_gtin;
        private System.Collections.Generic.List<unify_self_signsBy_gtinUnion> _union;
        /// <remarks/>
        public string sign_gtin {
            get {
                return this._sign_gtin;
            }
            set {
                this._sign_gtin = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("union")]
        public System.Collections.Generic.List<unify_self_signsBy_gtinUnion> union {
            get {
                return this._union;
            }
            set {
                this._union = value;
            }
        }
    }
}
