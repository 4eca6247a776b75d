<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head>
    <title>Error</title>
</head>
<body>
    <p><%= Server.HtmlEncode(Request.QueryString["msg"]) %></p>
</body>
</html>
