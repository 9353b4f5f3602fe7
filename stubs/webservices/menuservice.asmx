<%@ WebService Language="C#" Class="WebServices.MenuService" %>
