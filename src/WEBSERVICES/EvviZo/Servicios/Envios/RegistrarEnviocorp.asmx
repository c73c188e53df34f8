<%@ WebService Language="C#" Class="EvviZo.Servicios.Envios.RegistrarEnviocorp" %>
