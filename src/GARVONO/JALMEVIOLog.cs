using UnityEngine;
using System.Runtime.InteropServices;



namespace GARVONO
{
    /// <summary>
    /// Log display (only use in obj-c)
    /// </summary>
	public class JALMEVIOLog : MonoBehaviour
	{


		#region IOS DLL

    	[DllImport("__Internal")]
    	private static extern void MBXNSLog (string message);
		#endregion

		/// <summary>
		/// Show Log on console
		/// </summary>
		/// <param name="message">Message.</param>
		[System.Diagnostics.Conditional("JALMEVIO_LOG")]
		public static void Log(object message)
		{
            Debug.Log (message);
            #if UNITY_IOS
            MBXNSLog( message.ToString());
            #endif
		}

        /// <summary>
        /// Show Log on console
        /// </summary>
        /// <param name="message">Message.</param>
		[System.Diagnostics.Conditional("JALMEVIO_LOG")]
		public static void LogWarning (object message)
		{
            Debug.LogWarning (message);
		}

        /// <summary>
        /// Show Log on console
        /// </summary>
        /// <param name="message">Message.</param>
		[System.Diagnostics.Conditional("JALMEVIO_LOG")]
		public static void LogError (object message)
		{
            Debug.LogError (message);
		}
	}
}
