// Written from its callers (Encryption, PdfParser.Decrypt): the MD5 hash that the standard security handler computes
// its keys with, in the global namespace where they name it. The hashing is handed on to .NET's IncrementalHash.
using System.Security.Cryptography;

internal class MD5Managed : HashAlgorithm
{
    private IncrementalHash _md5 = IncrementalHash.CreateHash(HashAlgorithmName.MD5);

    public MD5Managed()
    {
        HashSizeValue = 128;
    }

    public override void Initialize()
    {
        _md5.Dispose();
        _md5 = IncrementalHash.CreateHash(HashAlgorithmName.MD5);
    }

    protected override void HashCore(byte[] array, int ibStart, int cbSize)
    {
        _md5.AppendData(array, ibStart, cbSize);
    }

    protected override byte[] HashFinal()
    {
        return _md5.GetHashAndReset();
    }
}
