<%@ WebService Language="C#" CodeBehind="Service1.asmx.cs" Class="oracleSrv.Service1" %>
