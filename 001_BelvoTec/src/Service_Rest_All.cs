#pragma warning disable 1591

using System.Xml.Serialization;

[System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "4.0.0.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://service-host.example/hip/app")]
public class BrokerMembersBenefitstypeMemberBenefits {
    
    private long memberNumberField;
    
    private Benefittype[] benefitsField;
    
    [System.Xml.Serialization.XmlElementAttribute(Order=0)]
    public long MemberNumber {
        get {
            return this.memberNumberField;
        }
        set {
            this.memberNumberField = value;
        }
    }
    
    [System.Xml.Serialization.XmlArrayAttribute(Order=1)]
    [System.Xml.Serialization.XmlArrayItemAttribute("Benefit", IsNullable=false)]
    public Benefittype[] Benefits {
        get {
            return this.benefitsField;
        }
        set {
            this.benefitsField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "4.0.0.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://service-host.example/hip/app")]
public class BrokerMembersAuthorisationstypeMemberAuthorisations {
    
    private long memberNumberField;
    
    private Authorisationtype[] authorisationsField;
    
    [System.Xml.Serialization.XmlElementAttribute(Order=0)]
    public long MemberNumber {
        get {
            return this.memberNumberField;
        }
        set {
            this.memberNumberField = value;
        }
    }
    
    [System.Xml.Serialization.XmlArrayAttribute(Order=1)]
    [System.Xml.Serialization.XmlArrayItemAttribute("Authorisation", IsNullable=false)]
    public Authorisationtype[] Authorisations {
        get {
            return this.authorisationsField;
        }
        set {
            this.authorisationsField = value;
        }
    }
}

#pragma warning restore 1591
