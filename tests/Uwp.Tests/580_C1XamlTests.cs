using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using C1.Xaml.ImportServices.ReportExecutionXaml;
using C1.Xaml.Ssrs;
using Xunit;

// The UWP SSRS connection library (580_C1Xaml): a connection's options and binding, report parameter values to and
// from text in the connection's language, server addresses, the execution header, and the binary reader base.
public class SsrsConnectionTests
{
    // ConnectionBase is abstract; the server connection that derives from it needs the SOAP proxy (out of the build).
    class Connection : ConnectionBase { }

    // The binding's client credential follows the authentication: Basic sends none without a credential, NTLM sends NTLM.
    [Fact]
    public void BindsWithTheOptionsAuthentication()
    {
        var c = new Connection();
        var options = new ConnectionOptions();
        c.SetConnectionOptions("http://server/ReportServer", options);
        Assert.False(options.ShouldSerialize());
        Assert.Equal(HttpClientCredentialType.None, ((BasicHttpBinding)c.CreateBinding()).Security.Transport.ClientCredentialType);

        options.Credential = new NetworkCredential("user", "secret");
        var binding = (BasicHttpBinding)c.CreateBinding();
        Assert.Equal(HttpClientCredentialType.Basic, binding.Security.Transport.ClientCredentialType);
        Assert.Equal(BasicHttpSecurityMode.TransportCredentialOnly, binding.Security.Mode);

        options.AuthenticationType = AuthenticationType.NTLM;
        Assert.True(options.ShouldSerialize());
        Assert.Equal(HttpClientCredentialType.Ntlm, ((BasicHttpBinding)c.CreateBinding()).Security.Transport.ClientCredentialType);
    }

    // Parameter values are written and read in the connection's language; what does not parse as its type is refused.
    [Fact]
    public void ConvertsParameterValuesInTheConnectionsLanguage()
    {
        var c = new Connection { Language = new CultureInfo("de-DE") };
        Assert.Equal("1,5", c.ParameterValueToString(1.5));
        Assert.Equal("true", c.ParameterValueToString(true));
        Assert.Null(c.ParameterValueToString(null));

        Assert.True(c.TryParameterValueFromString("2,25", ParameterTypeEnum.Float, out object v));
        Assert.Equal(2.25, v);
        Assert.True(c.TryParameterValueFromString("1.234", ParameterTypeEnum.Integer, out v));
        Assert.Equal(1234, v);
        Assert.True(c.TryParameterValueFromString("TRUE", ParameterTypeEnum.Boolean, out v));
        Assert.Equal(true, v);
        Assert.False(c.TryParameterValueFromString("yes", ParameterTypeEnum.Boolean, out v));
        Assert.False(c.TryParameterValueFromString("abc", ParameterTypeEnum.Float, out v));
        Assert.True(c.TryParameterValueFromString("abc", ParameterTypeEnum.String, out v));
        Assert.Equal("abc", v);
    }

    // A service's address is joined to the server's with one slash between them.
    [Fact]
    public void JoinsServerAddresses()
    {
        Assert.Equal("http://server/ReportServer/ReportService2005.asmx", ConnectionBase.Combine("http://server/ReportServer", "ReportService2005.asmx"));
        Assert.Equal("http://server/a/b", ConnectionBase.Combine("http://server/a/", "/b"));
        Assert.Equal("b", ConnectionBase.Combine(null, "b"));
        Assert.Equal("a", ConnectionBase.Combine("a", ""));
    }

    // The execution header names the report's execution in the report server's namespace.
    [Fact]
    public void WritesTheExecutionHeader()
    {
        var message = Message.CreateMessage(MessageVersion.Soap11, "Render");
        message.Headers.Add(new ExecutionHeader { ExecutionID = "abc123" }.CreateMessageHeader());
        string xml = message.ToString();
        Assert.Contains("<ExecutionHeader xmlns=\"http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices\">", xml);
        Assert.Contains("<ExecutionID>abc123</ExecutionID>", xml);
    }

    class Reader : ReaderBase
    {
        public Reader(Stream s) : base(s, null) { }
        protected override void Init() { }
    }

    // The reader reads a string as its UTF-16 byte count in 7-bit groups, then the bytes; a stream it cannot seek is refused.
    [Fact]
    public void ReadsLengthPrefixedStrings()
    {
        string longText = new string('x', 100);
        var ms = new MemoryStream();
        ms.WriteByte(10);
        var rplif = Encoding.Unicode.GetBytes("RPLIF");
        ms.Write(rplif);
        ms.WriteByte(200 | 0x80); ms.WriteByte(1);   // 200 bytes: 0xC8 0x01
        ms.Write(Encoding.Unicode.GetBytes(longText));
        ms.Write(BitConverter.GetBytes(7));
        ms.Position = 0;

        var r = new Reader(ms);
        Assert.Equal("RPLIF", r.ReadString());
        Assert.Equal(longText, r.ReadString());
        Assert.Equal(7, r.ReadInt32());
        Assert.True(r.Eof);

        Assert.Throws<ArgumentException>(() => new Reader(new UnseekableStream()));
    }

    class UnseekableStream : MemoryStream
    {
        public override bool CanSeek => false;
    }
}
