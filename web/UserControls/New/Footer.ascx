<%@ Control Language="C#" Inherits="UserControls_New_Footer" %>
<div class="footer">Fleet Tracking &copy; <%= DateTime.Now.Year %></div>
