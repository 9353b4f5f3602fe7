/*
 * Acts as a client for a SOAP menu service, built the same way as the login client. Each method
 * sends its arguments under an operation name through the SoapHttpClientProtocol base to Url, then
 * casts element 0 of the reply. Every call takes a ticket string first. Most calls exchange
 * System.Data.DataSet objects, which travel as XML together with their schema, while a few return
 * a bool or an int. Each operation also has a Begin/End pair, and each End call needs the
 * IAsyncResult from its matching Begin call.
 */
#pragma warning disable 1591

namespace ObtaNex.Menu {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Data;
    
    
    /// <summary>
    /// Shares the login client's namespace but has its own binding name; the namespace and each
    /// method's SOAPAction must match what the service expects.
    /// </summary>
    [System.Web.Services.WebServiceBindingAttribute(Name="MenuServiceSoap", Namespace="http://webservices.example/")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class MenuService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Sets the default endpoint; assign Url after construction to reach another server.
        /// </summary>
        public MenuService() {
            this.Url = "https://services.webservices.example/menuservice.asmx";
        }
        
        /// <summary>
        /// Only the ticket is sent; the reply DataSet is rebuilt from the response XML, with
        /// whatever tables and schema the server put in it.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/GetMenuList", RequestNamespace="http://webservices.example/", ResponseNamespace="http://webservices.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetMenuList(string ticket) {
            object[] results = this.Invoke("GetMenuList", new object[] {
                        ticket});
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// BeginInvoke takes the message format from the synchronous GetMenuList method, so the
        /// name string must stay in step with it.
        /// </summary>
        public System.IAsyncResult BeginGetMenuList(string ticket, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetMenuList", new object[] {
                        ticket}, callback, asyncState);
        }
        
        /// <summary>
        /// Must be passed the IAsyncResult from BeginGetMenuList; it blocks until the reply arrives
        /// and rethrows any failure.
        /// </summary>
        public System.Data.DataSet EndGetMenuList(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// The same single-ticket exchange as GetMenuList, under a different operation name and
        /// SOAPAction.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/GetCategoryList", RequestNamespace="http://webservices.example/", ResponseNamespace="http://webservices.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetCategoryList(string ticket) {
            object[] results = this.Invoke("GetCategoryList", new object[] {
                        ticket});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginGetCategoryList(string ticket, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetCategoryList", new object[] {
                        ticket}, callback, asyncState);
        }
        
        public System.Data.DataSet EndGetCategoryList(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// menuID travels as a string element after the ticket, so a numeric id must be turned into
        /// text by the caller.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/GetMenu", RequestNamespace="http://webservices.example/", ResponseNamespace="http://webservices.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetMenu(string ticket, string menuID) {
            object[] results = this.Invoke("GetMenu", new object[] {
                        ticket,
                        menuID});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginGetMenu(string ticket, string menuID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetMenu", new object[] {
                        ticket,
                        menuID}, callback, asyncState);
        }
        
        public System.Data.DataSet EndGetMenu(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// Follows the GetMenu pattern, with categoryID as the second element.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/GetCategory", RequestNamespace="http://webservices.example/", ResponseNamespace="http://webservices.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetCategory(string ticket, string categoryID) {
            object[] results = this.Invoke("GetCategory", new object[] {
                        ticket,
                        categoryID});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginGetCategory(string ticket, string categoryID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetCategory", new object[] {
                        ticket,
                        categoryID}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginGetCategory and rethrows any fault or transport error from that call.
        /// </summary>
        public System.Data.DataSet EndGetCategory(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// projectID goes as an int element and dsTasks as a whole DataSet, written with its schema
        /// and as a diffgram that carries each row's current and original values, so pending row
        /// changes reach the server.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/UpdateTasks", RequestNamespace="http://webservices.example/", ResponseNamespace="http://webservices.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet UpdateTasks(string ticket, int projectID, System.Data.DataSet dsTasks) {
            object[] results = this.Invoke("UpdateTasks", new object[] {
                        ticket,
                        projectID,
                        dsTasks});
            // The reply is a separate DataSet built from the response; dsTasks is only serialized,
            // so the server's result is found only in the returned set.
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// The three arguments go into the array in the same order as in UpdateTasks, since the
        /// format comes from that method's parameters.
        /// </summary>
        public System.IAsyncResult BeginUpdateTasks(string ticket, int projectID, System.Data.DataSet dsTasks, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateTasks", new object[] {
                        ticket,
                        projectID,
                        dsTasks}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the DataSet from the reply, as the blocking UpdateTasks does.
        /// </summary>
        public System.Data.DataSet EndUpdateTasks(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// The bool reply is unboxed from results[0]; the client does not interpret it, so the
        /// caller decides what false means.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/AddMenu", RequestNamespace="http://webservices.example/", ResponseNamespace="http://webservices.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool AddMenu(string ticket, System.Data.DataSet dsMenu) {
            object[] results = this.Invoke("AddMenu", new object[] {
                        ticket,
                        dsMenu});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginAddMenu(string ticket, System.Data.DataSet dsMenu, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddMenu", new object[] {
                        ticket,
                        dsMenu}, callback, asyncState);
        }
        
        /// <summary>
        /// Pairs with BeginAddMenu and yields the same bool as the blocking call.
        /// </summary>
        public bool EndAddMenu(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// The same exchange as AddMenu, with the category DataSet as the payload.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/AddCategory", RequestNamespace="http://webservices.example/", ResponseNamespace="http://webservices.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool AddCategory(string ticket, System.Data.DataSet dsCategory) {
            object[] results = this.Invoke("AddCategory", new object[] {
                        ticket,
                        dsCategory});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginAddCategory(string ticket, System.Data.DataSet dsCategory, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddCategory", new object[] {
                        ticket,
                        dsCategory}, callback, asyncState);
        }
        
        public bool EndAddCategory(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Takes only the ticket and returns one DataSet; how its tables are laid out is decided by
        /// the server.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/GetLookupTables", RequestNamespace="http://webservices.example/", ResponseNamespace="http://webservices.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetLookupTables(string ticket) {
            object[] results = this.Invoke("GetLookupTables", new object[] {
                        ticket});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginGetLookupTables(string ticket, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetLookupTables", new object[] {
                        ticket}, callback, asyncState);
        }
        
        public System.Data.DataSet EndGetLookupTables(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// projectID goes out as an int element after the ticket.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/GetProjectHistory", RequestNamespace="http://webservices.example/", ResponseNamespace="http://webservices.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetProjectHistory(string ticket, int projectID) {
            object[] results = this.Invoke("GetProjectHistory", new object[] {
                        ticket,
                        projectID});
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// Keeps the ticket-then-projectID order of GetProjectHistory.
        /// </summary>
        public System.IAsyncResult BeginGetProjectHistory(string ticket, int projectID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetProjectHistory", new object[] {
                        ticket,
                        projectID}, callback, asyncState);
        }
        
        public System.Data.DataSet EndGetProjectHistory(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// The name and description go as strings in parameter order after the ticket; a null
        /// string is left out of the request, and the reply is unboxed as an int.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/InsertProject", RequestNamespace="http://webservices.example/", ResponseNamespace="http://webservices.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int InsertProject(string ticket, string projectName, string projectDescription) {
            object[] results = this.Invoke("InsertProject", new object[] {
                        ticket,
                        projectName,
                        projectDescription});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginInsertProject(string ticket, string projectName, string projectDescription, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("InsertProject", new object[] {
                        ticket,
                        projectName,
                        projectDescription}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginInsertProject, rethrowing any SOAP fault or transport failure from the
        /// call, and returns the same int the blocking form would.
        /// </summary>
        public int EndInsertProject(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
    }
}

#pragma warning restore 1591
