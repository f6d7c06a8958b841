/*
 * Request model holding one uploaded form file.
 */
using Microsoft.AspNetCore.Http;
using System.IO;

namespace C1.Web.Api.Storage
{
    public class UploadRequet
    {
        public FormFile File { get; set; }
    }
}
