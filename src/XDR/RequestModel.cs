/*
 * Two field-only holders, one for a request and one for a response, each carrying a txid. The
 * response's stream list starts out empty, not null.
 */
using System.Collections.Generic;

namespace XDR
{
	class RequestModel
	{
		public string id;
		public sbyte os;
		public sbyte major;
		public sbyte minor;
		public sbyte build;
		
		public string countryCode;
		public long userNo;
		
		public byte[] streams;
		public long txid;
	}
	
	class ResponseModel
	{
		public string id;
		public string errorCode;
		public string errorMessage;
		public long txid;
		
		public List<byte[]> arrStream = new List<byte[]>();
	}
}
