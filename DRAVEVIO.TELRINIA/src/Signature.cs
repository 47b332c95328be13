using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

/// <remarks/>
[GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
[SerializableAttribute()]
[XmlTypeAttribute(Namespace="http://www.w3.org/2000/09/xmldsig#", IncludeInSchema=false)]
public enum ItemsChoiceType : int {
    
    /// <remarks/>
    [XmlEnumAttribute("##any:")]
    Item,
    
    /// <remarks/>
    X509CRL,
    
    /// <remarks/>
    X509Certificate,
    
    /// <remarks/>
    X509IssuerSerial,
    
    /// <remarks/>
    X509SKI,
    
    /// <remarks/>
    X509SubjectName,
}

/// <remarks/>
[GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
[SerializableAttribute()]
[XmlTypeAttribute(Namespace="http://www.w3.org/2000/09/xmldsig#", IncludeInSchema=false)]
public enum ItemsChoiceType1 : int {
    
    /// <remarks/>
    [XmlEnumAttribute("##any:")]
    Item,
    
    /// <remarks/>
    PGPKeyID,

    /// <remarks/>
    PGPKeyPacket,
}

/// <remarks/>
[GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
[SerializableAttribute()]
[XmlTypeAttribute(Namespace="http://www.w3.org/2000/09/xmldsig#", IncludeInSchema=false)]
public enum ItemsChoiceType2 : int {

    /// <remarks/>
    [XmlEnumAttribute("##any:")]
    Item,
    
    /// <remarks/>
    KeyName,
    
    /// <remarks/>
    KeyValue,
    
    /// <remarks/>
    MgmtData,
    
    /// <remarks/>
    PGPData,
    
    /// <remarks/>
    RetrievalMethod,

    /// <remarks/>
    SPKIData,
    
    /// <remarks/>
    X509Data,
}
