/*
 * Handles GET api/barcode, binds query values into a BarCodeRequest and returns the image result
 * from BarCodeGenerator; Get is virtual so derived controllers can replace it.
 */
using System.Web.Http;

namespace C1.Web.Api.BarCode
{
    public class BarCodeController : ApiController
    {
        [HttpGet, Route("api/barcode")]
        public virtual IHttpActionResult Get([FromUri]BarCodeRequest re)
        {
            BarCodeGenerator gen = new BarCodeGenerator(re);
            return gen.GetResult(this);
        }
    }
}
