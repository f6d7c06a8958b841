// Stand-in for the JPEG 2000 decoder CSJ2K: the types that 175_C1's CodedCBlkDataSrcDec names, without members
// (nothing calls them).
namespace CSJ2K.j2k.wavelet.synthesis
{
    public interface MultiResImgData { }

    public interface InvWTData : MultiResImgData { }

    public class SubbandSyn { }
}

namespace CSJ2K.j2k.entropy.decoder
{
    public class DecLyrdCBlk { }
}
