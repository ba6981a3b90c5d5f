<%@ Application Codebehind="Global.asax.cs" Inherits="OnlinePharmacy.MvcApplication" Language="C#" %>
