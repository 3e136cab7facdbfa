<%@ Application Codebehind="Global.asax.cs" Inherits="DalleLia.MvcApplication" Language="C#" %>
