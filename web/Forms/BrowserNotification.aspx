<%@ Page Language="C#" Inherits="Forms_BrowserNotification" %>
