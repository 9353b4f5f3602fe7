<%@ WebService Language="C#" Class="WebServices.LoginService" %>
