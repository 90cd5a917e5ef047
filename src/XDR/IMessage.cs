using System.IO;

namespace XDR
{
#region IMessage
	/// <summary>
	/// Base for protocol messages that write themselves to a binary stream and read themselves
	/// back.
	/// </summary>
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
	public abstract class IMessage
	{
		//메시지 ID
		public abstract int GetID();
		//메시지 명칭
		public abstract string GetName();
		//메시지 로그 길이
		public abstract int GetLength();
		
		//바이트 스트림 화
		public abstract void Save(BinaryWriter Stream);
		//인스턴스 화
		public abstract void Load(BinaryReader Stream);
	
		//하위 메시지객체 유무
		public abstract void SetSubMessageFlag(bool bSubMsgFlag);
		/// <summary>
		/// Tells whether this message holds child messages.
		/// </summary>
		public abstract bool GetSubMessageFlag();
	}
#endregion	
}
