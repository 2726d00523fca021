<%@ Application Inherits="DortaVik.MvcApplication" Language="C#" %>
