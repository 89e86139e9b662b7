using System;
using UnityEngine;
/// <summary>
/// <para>Example</para>
/// <para>NetworkTime is ready</para>
/// <para>Now you will be able to get a network time anywhere in code</para>
/// <para>You will need to update time first though to get accurate time</para>
/// <para>To do so just call</para>
/// <para>NetworkTime.UpdateTime();</para>
/// <para>This will update time to accurate network time and also validate if there is internet connection</para>
/// <para>There is an event that triggers when the update is done</para>
/// <para></para>
/// <para>example</para>
/// <para>NetworkTime.OnUpdate += NetworkTime_OnUpdate;</para>
/// <para></para>
/// <para>void NetworkTime_OnUpdate(bool successfull) //same method as in VersionController</para>
/// <para>{</para>
/// <para>  NetworkTime.OnUpdate -= NetworkTime_OnUpdate;</para>
/// <para>}</para>
/// </summary>
public class NetworkTime
{
	public static bool IsUpdated = false;
	
	/// <summary>
	/// Starts with an empty delegate so Invoke works with no subscribers.
	/// </summary>
	public static event System.Action<bool> OnUpdate = delegate {};

	public static System.DateTime UpdatedTime;

	/// <summary>
	/// realtimeSinceStartup at the moment UpdatedTime was stored.
	/// </summary>
	static float SecondsBeforeUpdate;

	public static System.DateTime RealTime
	{
		get
		{
			// Real time ignores timeScale; elapsed seconds are truncated, e.g. stored at 100.0 s
			// and read at 163.7 s adds 63 s.
			return UpdatedTime.AddSeconds ( (int)(Time.realtimeSinceStartup - NetworkTime.SecondsBeforeUpdate) );
		} 
	}


	public static void UpdateTime()
	{
		VersionController.CheckInternet ((bool hasInternet) => {
			if (hasInternet)
			{
				DateTime timeUpdated = NetworkTime.GetNetwordTime();
				// A failed fetch has reported false already and returns an empty DateTime.
				if (timeUpdated == new DateTime())
					return;

				NetworkTime.UpdatedTime = timeUpdated;
				// Taken after the blocking fetch returns, so RealTime counts from when the reply
				// arrived.
				NetworkTime.SecondsBeforeUpdate = Time.realtimeSinceStartup;

				OnUpdate.Invoke(true);
			}
			else
			{
				OnUpdate.Invoke(false);
			}
		});
	}

	static string[] ntpServers
	{
		get
		{
			return new string[] { PlayerPrefs.GetString ("NtpServer", "pool.ntp.org") };
		}
	}

	static int BestServerID
	{
		get
		{
			// A missing key reads 0, the first server.
			return PlayerPrefs.GetInt ("ServerID");
		}
		set
		{
			// Out-of-range indexes wrap to 0; with one server, every increment after a failure
			// lands back on 0.
			PlayerPrefs.SetInt ("ServerID", value < ntpServers.Length ? value : 0);
		}
	}

	/// <summary>
	/// Blocking: resolves the name, sends one 48-byte request and waits up to 3 s for the reply on
	/// the calling thread.
	/// </summary>
	public static DateTime GetNetwordTime() {

			Debug.Log(ntpServers [BestServerID]);

			// NTP message size - 16 bytes of the digest (RFC 2030)
			var ntpData = new byte[48];

			//Setting the Leap Indicator, Version Number and Mode values
			ntpData[0] = 0x1B; //LI = 0 (no warning), VN = 3 (IPv4 only), Mode = 3 (Client Mode)

			System.Collections.Generic.List<System.Net.IPAddress> DNS = new System.Collections.Generic.List<System.Net.IPAddress> ();
			try
			{
				// On any lookup failure it reports false, moves to the next server and returns a
				// default DateTime.
				DNS.AddRange( System.Net.Dns.GetHostEntry( ntpServers[BestServerID] ).AddressList );
			}
			catch
			{
				OnUpdate.Invoke( false );
				BestServerID ++;
				return new DateTime();
			}

			//The UDP port number assigned to NTP is 123
			var ipEndPoint = new System.Net.IPEndPoint(DNS [0], 123);
			//NTP uses UDP
			var socket = new System.Net.Sockets.Socket (System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Dgram, System.Net.Sockets.ProtocolType.Udp);

			try
			{
				// Connect on a UDP socket only sets the default peer; nothing is sent yet.
				socket.Connect (ipEndPoint);
				// A lost reply ends the wait with an error instead of blocking forever.
				socket.ReceiveTimeout = 3000;
				socket.Send(ntpData);
				socket.Receive(ntpData);
			}
			catch 
			{
				socket.Close();
				OnUpdate.Invoke( false );
				BestServerID ++;
				return new DateTime();
			}

			socket.Close();

			//Offset to get to the "Transmit Timestamp" field (time at which the reply 
			//departed the server for the client, in 64-bit timestamp format."
			const byte serverReplyTime = 40;

			//Get the seconds part
			ulong intPart = (ulong)ntpData[serverReplyTime] << 24 | (ulong)ntpData[serverReplyTime + 1] << 16 | (ulong)ntpData[serverReplyTime + 2] << 8 | (ulong)ntpData[serverReplyTime + 3];

			//Get the seconds fraction
			ulong fractPart = (ulong)ntpData[serverReplyTime + 4] << 24 | (ulong)ntpData[serverReplyTime + 5] << 16 | (ulong)ntpData[serverReplyTime + 6] << 8 | (ulong)ntpData[serverReplyTime + 7];

			// The fraction is in units of 1/2^32 s, e.g. 0x80000000 gives 500 ms. Both products
			// stay well inside ulong.
			var milliseconds = (intPart * 1000) + ((fractPart * 1000) / 0x100000000L);

			//**UTC** time
			var networkDateTime = (new DateTime(1900, 1, 1)).AddMilliseconds((long)milliseconds);

		// The value is UTC but has DateTime Kind Unspecified, so convert explicitly before local
		// display.
		return networkDateTime;
	}
}
