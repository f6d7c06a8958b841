/*
 * Snapshots a cache entry's creation and expiry times. The document status is copied only when
 * content is present; otherwise DocumentStatus keeps its default value.
 */
using System;
using SmartAssembly.Attributes;

namespace C1.Web.Api.Document.Models
{
	[DoNotObfuscateType]
	internal class ExecutionInfo<T> where T : Document
	{
		public ExecutionInfo(Cache<T> cache)
		{
			if (cache.Content != null)
			{
				DocumentStatus = cache.Content.GetStatus();
			}
			LoadedDateTime = cache.CreatedTime;
			ExpiredDateTime = cache.ExpiredTime;
		}

		public DocumentStatus DocumentStatus { get; protected set; }
		public DateTime LoadedDateTime { get; protected set; }
		public DateTime ExpiredDateTime { get; protected set; }
	}
}
