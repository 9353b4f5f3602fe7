/*
 * Acts as a client for a SOAP login service: each public method packs its arguments into an object
 * array and passes it, with the operation name, to the SoapHttpClientProtocol base. The base
 * serializes a document/literal request, posts it to Url and returns the decoded reply as an
 * array, whose element 0 is cast to the method's return type. Every operation has a blocking form
 * and a Begin/End pair. GetAuthorizationTicket exchanges a user name and password for a ticket
 * string, and each other operation takes a ticket first, sending or receiving UserInformation
 * records.
 */
#pragma warning disable 1591

namespace ObtaNex.Login {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// The binding name and namespace combine with each method's attribute to shape the XML
    /// messages, so they must match what the service expects; the other two attributes only affect
    /// the designer view and debugger stepping.
    /// </summary>
    [System.Web.Services.WebServiceBindingAttribute(Name="LoginServiceSoap", Namespace="http://webservices.example/")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class LoginService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Sets the default endpoint; callers may assign Url afterwards, and each call uses the
        /// value Url holds at that moment.
        /// </summary>
        public LoginService() {
            this.Url = "https://services.webservices.example/loginservice.asmx";
        }
        
        /// <summary>
        /// Wrapped, literal style puts the arguments inside an element named after the operation,
        /// with userName and password as child element names, so renaming a parameter changes the
        /// request; the first argument sets the SOAPAction header.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/GetAuthorizationTicket", RequestNamespace="http://webservices.example/", ResponseNamespace="http://webservices.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetAuthorizationTicket(string userName, string password) {
            // Invoke finds this method's metadata by the name string, so the string must equal the
            // method name, and the array order must match the parameters. A server fault surfaces
            // here as a SoapException and a transport failure as a WebException.
            object[] results = this.Invoke("GetAuthorizationTicket", new object[] {
                        userName,
                        password});
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Starts the same request without blocking; callback runs once the reply arrives, and
        /// asyncState comes back through the returned IAsyncResult. The message format still comes
        /// from the synchronous method's attribute, found through the name string.
        /// </summary>
        public System.IAsyncResult BeginGetAuthorizationTicket(string userName, string password, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAuthorizationTicket", new object[] {
                        userName,
                        password}, callback, asyncState);
        }
        
        /// <summary>
        /// Must receive the IAsyncResult from BeginGetAuthorizationTicket; it waits for the reply
        /// and rethrows any fault or transport error from that call.
        /// </summary>
        public string EndGetAuthorizationTicket(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Sends only the ticket; the reply is decoded into a new UserInformation, or null when the
        /// response carries no record.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/GetUserInfo", RequestNamespace="http://webservices.example/", ResponseNamespace="http://webservices.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public UserInformation GetUserInfo(string ticket) {
            object[] results = this.Invoke("GetUserInfo", new object[] {
                        ticket});
            return ((UserInformation)(results[0]));
        }
        
        public System.IAsyncResult BeginGetUserInfo(string ticket, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetUserInfo", new object[] {
                        ticket}, callback, asyncState);
        }
        
        public UserInformation EndGetUserInfo(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((UserInformation)(results[0]));
        }
        
        /// <summary>
        /// The userInfo argument is serialized field by field: null strings are left out of the
        /// request, while both bool fields are always written.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/InsertUser", RequestNamespace="http://webservices.example/", ResponseNamespace="http://webservices.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int InsertUser(string ticket, UserInformation userInfo) {
            object[] results = this.Invoke("InsertUser", new object[] {
                        ticket,
                        userInfo});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginInsertUser(string ticket, UserInformation userInfo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("InsertUser", new object[] {
                        ticket,
                        userInfo}, callback, asyncState);
        }
        
        public int EndInsertUser(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <summary>
        /// The reply is a separate UserInformation decoded from the response, and the userInfo
        /// argument is only serialized, so the server's version of the record is found only in the
        /// returned object.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/UpdateUser", RequestNamespace="http://webservices.example/", ResponseNamespace="http://webservices.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public UserInformation UpdateUser(string ticket, UserInformation userInfo) {
            object[] results = this.Invoke("UpdateUser", new object[] {
                        ticket,
                        userInfo});
            return ((UserInformation)(results[0]));
        }
        
        public System.IAsyncResult BeginUpdateUser(string ticket, UserInformation userInfo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateUser", new object[] {
                        ticket,
                        userInfo}, callback, asyncState);
        }
        
        public UserInformation EndUpdateUser(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((UserInformation)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/ActivateUser", RequestNamespace="http://webservices.example/", ResponseNamespace="http://webservices.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ActivateUser(string ticket, string regId) {
            object[] results = this.Invoke("ActivateUser", new object[] {
                        ticket,
                        regId});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginActivateUser(string ticket, string regId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ActivateUser", new object[] {
                        ticket,
                        regId}, callback, asyncState);
        }
        
        public string EndActivateUser(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// With no password parameter, a new password can only travel in the UserPassword field of
        /// userInfo; the reply again is the server's copy of the record.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/ChangePassword", RequestNamespace="http://webservices.example/", ResponseNamespace="http://webservices.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public UserInformation ChangePassword(string ticket, UserInformation userInfo) {
            object[] results = this.Invoke("ChangePassword", new object[] {
                        ticket,
                        userInfo});
            return ((UserInformation)(results[0]));
        }
        
        public System.IAsyncResult BeginChangePassword(string ticket, UserInformation userInfo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ChangePassword", new object[] {
                        ticket,
                        userInfo}, callback, asyncState);
        }
        
        public UserInformation EndChangePassword(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((UserInformation)(results[0]));
        }
    }
    
    /// <summary>
    /// XmlSerializer maps each public field to an element of the same name in this namespace, in
    /// declaration order, so renaming or reordering fields changes the XML; absent elements leave
    /// strings null and bools false.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservices.example/")]
    public class UserInformation {
        
        public string UserID;
        
        public string UserName;
        
        /// <summary>
        /// Serialized like every other field, so whatever it holds goes into the request body.
        /// </summary>
        public string UserPassword;
        
        public string UserFullName;
        
        public string UserEmail;
        
        public bool IsAdministrator;
        
        public bool IsAccountLocked;
    }
}

#pragma warning restore 1591
