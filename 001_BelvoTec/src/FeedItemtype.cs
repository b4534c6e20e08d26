#pragma warning disable 1591

using System.Xml.Serialization;

[System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "4.0.0.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://service-host.example/hip/app")]
public class FeedItemtypeFeedItem {
    
    private long itemIdField;
    
    private string itemTypeField;
    
    private string itemNameField;
    
    private string itemDescriptionField;
    
    private long createDateTimeField;
    
    private long documentNumberField;
    
    private bool documentNumberFieldSpecified;
    
    [System.Xml.Serialization.XmlElementAttribute(Order=0)]
    public long ItemId {
        get {
            return this.itemIdField;
        }
        set {
            this.itemIdField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=1)]
    public string ItemType {
        get {
            return this.itemTypeField;
        }
        set {
            this.itemTypeField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=2)]
    public string ItemName {
        get {
            return this.itemNameField;
        }
        set {
            this.itemNameField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=3)]
    public string ItemDescription {
        get {
            return this.itemDescriptionField;
        }
        set {
            this.itemDescriptionField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=4)]
    public long CreateDateTime {
        get {
            return this.createDateTimeField;
        }
        set {
            this.createDateTimeField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=5)]
    public long DocumentNumber {
        get {
            return this.documentNumberField;
        }
        set {
            this.documentNumberField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool DocumentNumberSpecified {
        get {
            return this.documentNumberFieldSpecified;
        }
        set {
            this.documentNumberFieldSpecified = value;
        }
    }
}

#pragma warning restore 1591
