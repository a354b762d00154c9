/*
 * Pairs with one remote-control sender over UDP and turns its D2_Data messages into a movement
 * vector. Datagrams arrive on port 12340, and replies leave from a socket bound to port 12341;
 * each socket has its own background thread. The threads share Remote_Status: ReceiveSocket
 * advances it on D2_Search, D2_Remote and D2_Check, and SendSocket answers with D2_Server,
 * D2_Accepte and D2_Link and advances it again, so pairing alternates between the two threads.
 * Timeouts on SocketNetwork.RemoteSyncDelay and RemoteDataDelay return it to 0, and callers read
 * moveVector and moveVector_Flag.
 */
using UnityEngine;
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.IO;
using System.Text;
using System.Globalization;

public class JFSocket_Remote
{
	private Socket clientSocket_Recv ;
	private Socket clientSocket_Send ;
	/// <summary>
	/// ReadBufSize counts the valid bytes at the front of this buffer. Any kept bytes and each new
	/// datagram of up to 4096 bytes are copied in together.
	/// </summary>
	private byte[] ReadBuf = new byte[8192];
	/// <summary>
	/// With fewer than 10 bytes buffered, parsing is skipped. Those bytes stay in ReadBuf and end
	/// up in front of the next datagram's text.
	/// </summary>
	private int WaitNextPackageSize = 10;
	private int ReadBufSize ;
	private int ProcessIndex ;
	private static JFSocket_Remote instance;
	private Thread thread_Recv ;
	private Thread thread_Send ;
	/// <summary>
	/// Pairing state shared by both threads. In 0 nothing is pending. In 1, 3 and 5 SendSocket owes
	/// D2_Server, D2_Accepte or D2_Link. In 2 and 4 it waits for D2_Remote or D2_Check, and in 6
	/// D2_Data is taken.
	/// </summary>
	private int Remote_Status ;
	private IPAddress IP_Server ;
	private Vector3 moveVector_Last ;
	public Vector3 moveVector ;
	public bool moveVector_Flag ;
	
	/// <summary>
	/// If the receive socket cannot be bound, no thread starts. If only the send socket fails,
	/// receiving runs but states 1, 3 and 5 are never served.
	/// </summary>
	private JFSocket_Remote()
	{
		Debug.Log ("JFSocket_Remote Socket() 建立Socket，連接類型為UDP");
		
		
		try
		{
			Debug.Log ("JFSocket_Remote Socket() Recv");
			clientSocket_Recv = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
			
			clientSocket_Recv.SetSocketOption(
				SocketOptionLevel.Socket
				,SocketOptionName.ReuseAddress, true);
			Debug.Log ("JFSocket_Remote Socket() Recv Server Port");
			IPEndPoint myipInfo = new IPEndPoint(IPAddress.Any,12340);
			clientSocket_Recv.Bind (myipInfo);
		}
		catch (Exception e)
		{
			Debug.LogError("Failed to clientSocket error. (Recv)" + e);
			return;
		}
		
		ReadBufSize = 0;
		ProcessIndex = 0;
		
		thread_Recv = new Thread(new ThreadStart(ReceiveSocket));
		thread_Recv.IsBackground = true;
		thread_Recv.Start();
		Debug.Log ("JFSocket_Remote Thread() Recv 与socket建立连接成功，开启线程接受服务端数据。");
		
		
		//		以下用此Socket = Port 發送封包
		try
		{
			Debug.Log ("JFSocket_Remote Socket() Send");
			clientSocket_Send = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
			
			clientSocket_Send.SetSocketOption(
				SocketOptionLevel.Socket
				,SocketOptionName.ReuseAddress, true);
			Debug.Log ("JFSocket_Remote Socket() Send Server Port");
			IPEndPoint myipInfo = new IPEndPoint(IPAddress.Any,12341);
			clientSocket_Send.Bind (myipInfo);
		}
		catch (Exception e)
		{
			Debug.LogError("Failed to clientSocket error. (Send)" + e);
			return;
		}
		
		thread_Send = new Thread(new ThreadStart(SendSocket));
		thread_Send.IsBackground = true;
		thread_Send.Start();
		Debug.Log ("JFSocket_Remote Thread() Send 与socket建立连接成功，开启线程接受服务端数据。");
		
		Remote_Status = 0 ;
		WaitNextPackageSize = 10 ;
	}
	
	/// <summary>
	/// The first call binds ports 12340 and 12341 and starts both threads; later calls return that
	/// same object.
	/// </summary>
	public static JFSocket_Remote GetInstance()
	{
		
		if(instance == null)
		{
			instance = new JFSocket_Remote();
		}
		return instance;
	}
	
	private void ReceiveSocket()
	{
		Debug.Log ("ReceiveSocket Thread() (Remote) 线程开启,接受服务端数据。");
		
		while (true) 
		{
			try
			{
				EndPoint remote = new IPEndPoint(IPAddress.Any, 0);
				byte[] buf = new byte[4096];
				
				int ThisReadSize = clientSocket_Recv.ReceiveFrom(buf, ref remote);
				if (ThisReadSize <= 0) 
				{
					
					Debug.LogError("ThisReadSize <= 0 (Remote)");
					clientSocket_Recv.Close();
					break;
				}
				
				Array.Copy (buf, 0, ReadBuf, ReadBufSize, ThisReadSize);
				ReadBufSize += ThisReadSize;
				ProcessIndex = 0 ;

				// Any datagram, from any sender, restarts the data timeout that SendSocket checks
				// in state 6.
				SocketNetwork.RemoteDataDelay = 0f ;

				while (ReadBufSize >= WaitNextPackageSize)
				{
					// The whole buffer from index 0 is read as one message and ReadBufSize is then
					// zeroed. This body therefore runs at most once per datagram, and each
					// continue below ends the loop.
					MemoryStream stream = new MemoryStream(ReadBuf);
					BinaryReader reader = new BinaryReader(stream);
					
					byte[] Pkg_buf = new byte[ReadBufSize] ;
					Pkg_buf = reader.ReadBytes (ReadBufSize);
					
					string sRecBuf = System.Text.Encoding.ASCII.GetString(Pkg_buf);
					
					ReadBufSize = 0 ;

					Debug.Log ("sRecBuf=" + sRecBuf); 
					// In state 6 only D2_Data is handled, so a new D2_Search cannot take over
					// until the data timeout returns the state to 0.
					if (Remote_Status == 6)
					{
						// Cleared for each datagram here, so the flag reflects only the latest
						// message.
						moveVector_Flag = false ;
						if (sRecBuf.StartsWith ("D2_Data")) 
						{
							if (!((IPEndPoint)remote).Address.Equals (IP_Server))
							{
								continue ;
							}
							
							// Drops the 7-character D2_Data prefix plus one separator. Example:
							// "D2_Data:0:0:1.5:4:2" gives figures {0, 0, 1.5, 4, 2} and moveVector
							// (-1.5 + 4, 2, 0) = (2.5, 2, 0). The flag is set if that lies at
							// least 1 unit from the previous vector.
							string TempDataString = sRecBuf.Substring (8);
							
							string[] str = TempDataString.Split (new Char [] {':'});
							
							int slen = str.Length ;
							float[] figure = new float[ slen ];
							bool parsed = true ;
							for (int i = 0; i < slen ; i++)
							{
								if (!float.TryParse (str [i], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out figure[i]))
								{
									parsed = false ;
									break ;
								}
							}
							
							// Fewer than 5 fields, or any field that fails to parse, leaves both
							// vectors unchanged.
							if (slen < 5 || !parsed)
							{
								continue ;
							}
							
							moveVector_Last = moveVector ;
		 					moveVector = new Vector3 (-figure [2] + figure [3], figure[4], 0);
							Vector3 Diff = moveVector - moveVector_Last ;
							float dist = Diff.magnitude ;
							if (dist >= 1f)
							{
								moveVector_Flag = true ;
							}
							Debug.Log ("moveVector=" + moveVector);
						}
					} 
					else if (sRecBuf.StartsWith ("D2_Search")) 
					{            
						ProcessIndex += 10 ;
						// In state 0 the sender becomes IP_Server. In state 2, any sender's
						// D2_Search replaces it and causes D2_Server to be sent again. In other
						// states it is only logged.
						if (Remote_Status == 0)
						{
							IP_Server = ((IPEndPoint)remote).Address;
							Remote_Status = 1 ;
						}
						else
						{
							Debug.Log ("Remote_Status=" + Remote_Status);
							if (Remote_Status == 2) //有人收過= 強制搶鏡
							{
								IP_Server = ((IPEndPoint)remote).Address;
								Remote_Status = 1 ;
							}
						}
					} 
					else if (sRecBuf.StartsWith ("D2_Remote")) 
					{
						if (Remote_Status == 2 && ((IPEndPoint)remote).Address.Equals (IP_Server))
						{
							Remote_Status = 3 ;
						}
					}
					else if (sRecBuf.StartsWith ("D2_Check")) 
					{
						if (Remote_Status == 4 && ((IPEndPoint)remote).Address.Equals (IP_Server))
						{
							Remote_Status = 5 ;
						}
					}
					
				}
				
				
				//檢查這次收到的 封包 是否處理完全
				if (ReadBufSize > 0)
				{
					// Reaching here means the parse loop did not run, so ProcessIndex is still 0
					// and the kept bytes are copied onto themselves.
					byte[] buf1 = new byte[ReadBufSize] ;
					Array.Copy(ReadBuf, ProcessIndex, buf1, 0, ReadBufSize);
					Array.Copy(buf1, 0, ReadBuf, 0, ReadBufSize);
				}
			} 
			catch (Exception e) 
			{
				Debug.LogError("Failed to clientSocket (Remote) error." + e);
				clientSocket_Recv.Close();
				break;
			}
		}
		Debug.Log ("ReceiveSocket Thread() (Remote) 线程結束");
	}
	
	
	/// <summary>
	/// Polls Remote_Status. States 1, 3 and 5 each send one datagram to IP_Server on port 12341 and
	/// advance the state on success. States 4 and 6 check SocketNetwork timers, and 0 and 2 do
	/// nothing.
	/// </summary>
	private void SendSocket()
	{
		Debug.Log ("SendSocket Thread() (Remote) 线程开启,接受服务端数据。");
		
		while (true) 
		{
			try
			{
				
				switch (Remote_Status) 
				{
				case 0: //等機器封包                  
					break;
					
				case 1://准备 送回應 封包
					EndPoint point = new IPEndPoint(IP_Server, 12341);                    
					
					byte[] Remote_Server = System.Text.Encoding.UTF8.GetBytes("D2_Server:打小人");
					
					int ThisSendSize = clientSocket_Send.SendTo(Remote_Server, point);
					
					if (ThisSendSize <= 0) 
					{
						
						Debug.LogError("ThisSendSize <= 0 (Remote) " + ThisSendSize);
						clientSocket_Send.Close();
					} 
					else 
					{
						Remote_Status = 2 ; //已準備發出
						Debug.Log ("(UDP) Send [D2_Server] ThisSendSize=" + ThisSendSize );
					}
					
					break;
					
				case 2://送出回應封包，等待 應用程式 IP_Server
					
					break ;
					
				case 3://响应應用程式 確認封包 
					EndPoint GetPoint = new IPEndPoint(IP_Server, 12341);                    
					
					byte[] Remote_Accepte = System.Text.Encoding.UTF8.GetBytes("D2_Accepte:1");
					
					int GetThisSendSize = clientSocket_Send.SendTo(Remote_Accepte, GetPoint);
					
					if (GetThisSendSize <= 0) 
					{
						
						Debug.LogError("ThisSendSize <= 0 (Remote) " + GetThisSendSize);
						clientSocket_Send.Close();
					} 
					else 
					{
						Remote_Status = 4 ; //已準備接受
						SocketNetwork.RemoteSyncDelay = 0f ;
						Debug.Log ("(UDP) Send [D2_Accepte] ThisSendSize=" + GetThisSendSize );
					}
					
					break;
					
				case 4: //主動通訊，IP,Port，等待對方的的回應
					// D2_Check must arrive before RemoteSyncDelay reaches 3; that timer was
					// restarted when D2_Accepte went out.
					if (SocketNetwork.RemoteSyncDelay >= 3f)
					{
						SocketNetwork.RemoteSyncDelay = 0f ;
						Remote_Status = 0 ; //再給次認證機會
						Debug.Log ("超過3秒沒有搖控APP[D2_Check]封包，狀態Remote_Status回復為0");
					}
					break ;
					
				case 5://主動通訊，IP,Port，已回應對方配對成功，並主動發送通訊封包
					EndPoint LinkPoint = new IPEndPoint(IP_Server, 12341);                    
					
					byte[] Remote_Send = System.Text.Encoding.UTF8.GetBytes("D2_Link:1:2");
					
					int LinkThisSendSize = clientSocket_Send.SendTo(Remote_Send, LinkPoint);
					
					if (LinkThisSendSize <= 0) 
					{
						
						Debug.LogError("ThisSendSize <= 0 (Remote) " + LinkThisSendSize);
						clientSocket_Send.Close();
					} 
					else 
					{
						Remote_Status = 6 ; //搖控資料通訊 
						// Both timers restart here, so the D2_Link resend and the data timeout
						// count from the start of data mode.
						SocketNetwork.RemoteSyncDelay = 0f ;
						SocketNetwork.RemoteDataDelay = 0f ;
						Debug.Log ("(UDP) Send [D2_Link] ThisSendSize=" + LinkThisSendSize );
					}
					break ;
					
				case 6://搖控器通訊中...
					// Resends D2_Link each time RemoteSyncDelay reaches 3, as a periodic link
					// message.
					if (SocketNetwork.RemoteSyncDelay >= 3f)
					{
						SocketNetwork.RemoteSyncDelay = 0f ;
						//----連線確認
						EndPoint Remote_Link_Point = new IPEndPoint(IP_Server, 12341);
						
						byte[] Remote_Link = System.Text.Encoding.UTF8.GetBytes("D2_Link:1:2");
						
						int Remote_LinkThisSendSize = clientSocket_Send.SendTo(Remote_Link, Remote_Link_Point);
						
						if (Remote_LinkThisSendSize <= 0) 
						{
							
							Debug.LogError("ThisSendSize <= 0 (Remote) " + Remote_LinkThisSendSize);
							clientSocket_Send.Close();
							break;
						} 
						else 
						{
							//----連線確認
							Debug.Log ("(UDP) Send [D2_Link] ThisSendSize=" + Remote_LinkThisSendSize );
						}
						//----
					}
					
					if (SocketNetwork.RemoteDataDelay >= 5f)
					{
						Remote_Status = 0;
						Debug.Log ("超過5秒沒有搖控APP封包，狀態Remote_Status回復為0");
					}
					
					
					break ;
					
				}
			} 
			catch (Exception e) 
			{
				Debug.LogError("Failed to clientSocket (Remote) error." + e);
				clientSocket_Send.Close();
				break;
			}
		}
		Debug.Log ("SendSocket Thread() (Remote) 线程結束");
	}
	
	// 關閉Socket
	public void Closed()
	{
		Debug.Log ("Socket Closed !! (Remote)");
		if (clientSocket_Recv != null) 
		{
			clientSocket_Recv.Close();
		}
		
		if (clientSocket_Send != null) 
		{
			clientSocket_Send.Close();
		}
	}
}
