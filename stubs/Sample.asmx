<%@ WebService Language="C#" Class="Sample" %>
// Sample stand-in service for trying WebServiceCall: each method computes its result from its parameters.
using System.Web.Services;

[WebService(Namespace = "http://tempuri.org/")]
public class Sample : WebService
{
    [WebMethod]
    public int Add(int a, int b) { return a + b; }

    [WebMethod]
    public string Reverse(string text) { char[] c = text.ToCharArray(); System.Array.Reverse(c); return new string(c); }

    [WebMethod]
    public double Half(double x) { return x / 2; }

    [WebMethod]
    public Measure Describe(string text) { return new Measure { Text = text, Length = text.Length }; }
}

public class Measure
{
    public string Text { get; set; }
    public int Length { get; set; }
}
