<%@ Application Inherits="ASP.global_asax" ClassName="FleetApplication" Language="C#" %>
