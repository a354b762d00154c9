/*
 * Receives UDP datagrams on port 11000 on one background thread and turns "gsensor" text records
 * into DollVector. Each record is a 7-byte sensor name and a separator, followed by
 * space-separated numbers. The second to fourth numbers, scaled by 15, become X, Y and Z.
 * ByteConvertToFloat parses each number, and callers read DollVector and DollVector_Flag, which is
 * cleared on every datagram.
 */
using UnityEngine;
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.IO;
using System.Text;
public class JFSocket_UDP
{
	
	private Socket clientSocket ;
	private byte[] ReadBuf = new byte[8192];
	/// <summary>
	/// Parsing waits for at least 19 buffered bytes; shorter leftovers are kept and prefixed to the
	/// next datagram.
	/// </summary>
	private int WaitNextPackageSize = 19;
	private int ReadBufSize ;
	private int ProcessIndex ;
	private static JFSocket_UDP instance;
	private Thread thread ;
	private Vector3 DollVector_Last ;
	private Vector3 DollVector_Diff ;
	public Vector3 DollVector ;
	public bool DollVector_Flag ;

	
	private JFSocket_UDP()
	{
		Debug.Log ("JFSocket_UDP Socket() 建立Socket，連接類型為UDP");
		
		
		try
		{
			Debug.Log ("JFSocket_UDP Socket()");
			clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
			
			clientSocket.SetSocketOption(
				SocketOptionLevel.Socket
					,SocketOptionName.ReuseAddress, true);
			Debug.Log ("JFSocket_UDP Socket() Server Port");
			IPEndPoint myipInfo = new IPEndPoint(IPAddress.Any,11000);
			clientSocket.Bind (myipInfo);
		}
		catch (Exception e)
		{
			Debug.LogError("Failed to clientSocket error." + e);
			return;
		}
		
		ReadBufSize = 0;
		WaitNextPackageSize = 19 ;
		ProcessIndex = 0;
		
		thread = new Thread(new ThreadStart(ReceiveSocket));
		thread.IsBackground = true;
		thread.Start();
		Debug.Log ("JFSocket_UDP Thread() 与socket建立连接成功，开启线程接受服务端数据。");
		
	}
	
	public static JFSocket_UDP GetInstance()
	{
		
		if(instance == null)
		{
			instance = new JFSocket_UDP();
		}
		return instance;
	}
	
	private void ReceiveSocket()
	{
		Debug.Log ("ReceiveSocket Thread() (UDP) 线程开启,接受服务端数据。");
		
		while (true) 
		{
			try
			{
				EndPoint remote = new IPEndPoint(IPAddress.Any, 0);
				byte[] buf = new byte[4096];
				
				int ThisReadSize = clientSocket.ReceiveFrom(buf, ref remote);
				if (ThisReadSize <= 0) 
				{
					
					Debug.LogError("ThisReadSize <= 0 (UDP)");
					clientSocket.Close();
					break;
				}
				
				Debug.Log ("(UDP) ThisReadSize=" + ThisReadSize + " ReadBufSize=" + ReadBufSize);
				DollVector_Flag = false ;
				Array.Copy (buf, 0, ReadBuf, ReadBufSize, ThisReadSize);
				ReadBufSize += ThisReadSize;
				ProcessIndex = 0 ;

				while (ReadBufSize >= WaitNextPackageSize)
				{
					// The stream starts at ProcessIndex, which moves past each consumed byte, so
					// later passes read from where the previous one stopped.
					MemoryStream stream = new MemoryStream(ReadBuf, ProcessIndex, ReadBufSize);
					BinaryReader reader = new BinaryReader(stream);
					
					//處理收到的資料
					//Sensor
					byte[] TempByte2 = new byte[8] ;
					
					TempByte2 = reader.ReadBytes (7);
					
					string Sensor = System.Text.Encoding.ASCII.GetString(TempByte2);
					ReadBufSize -= 7 ;
					
					//吃掉一個空白字元
					sbyte bt = reader.ReadSByte ();
					
					
					ReadBufSize-- ;
					ProcessIndex += 8 ;
					
					// A header other than gsensor just skips 8 bytes before the loop tests the
					// next 19. A gsensor record reads up to 6 numbers, and any bytes after them
					// stay counted in ReadBufSize for the next pass.
					if (Sensor.Equals ("gsensor") && ReadBufSize > 0) 
					{
						byte[] TempBytes = new byte[ReadBufSize] ;
												TempBytes = reader.ReadBytes (ReadBufSize);
						
						string StrData = System.Text.Encoding.ASCII.GetString (TempBytes);
						Debug.Log ("Gsensor=[" + Sensor + "] Data=[" + StrData + "]");                                                
						int i = 0 ;
						int Block = 0 ;
						float X = 0 ;
						float Y = 0 ;
						float Z = 0 ;
						// Each block copies at most 6 characters, stopping before a space, which
						// is then skipped. Example: data "0 1.2 -0.5 3 4 5" gives X = 18, Y = -7.5
						// and Z = 45. Block 0 and blocks 4 and 5 are read but unused.
						for (; ReadBufSize > 0 && Block < 6; Block++)
						{
							int len = 0 ;
							byte [] Num = new byte[ 7 ];
							bool ShapeOK = false;
							
							do
							{                                
								ShapeOK = false ;
								Num[len++] = TempBytes [i] ;
								ReadBufSize-- ;
								ProcessIndex++;
								if (ReadBufSize > 0)
								{
									i++ ;                                    
									if (TempBytes [i] == ' ') 
									{
										ShapeOK = true ;
									}
								}
							} while (ReadBufSize > 0 && (len < 6 && ShapeOK == false));
							
							if (ShapeOK)
							{
								//吃掉一個空白字元
								i++; 
								ReadBufSize-- ;
								ProcessIndex++;
							}
							
							
							switch (Block)
							{
							case 0:
								break ;
							case 1:
								//X     
								X = ByteConvertToFloat (Num, len) * 15 ;
								break ;
							case 2:
								//Y
								Y = ByteConvertToFloat (Num, len)  * 15;
								break ;
							case 3:
								//Z
								Z = ByteConvertToFloat (Num, len) * 15 ;
								break ;
								
							}
							                            
						}
				        
						// Only a record with all 6 blocks updates the vector. For the example
						// above, DollVector becomes (Y, -Z, 0) = (-7.5, -45, 0), and the flag is
						// set if that is at least 3 units from the previous value.
						if (Block == 6)
						{
							DollVector_Last = DollVector ; 
							DollVector = new Vector3(Y, -Z, 0);
							DollVector_Diff = DollVector - DollVector_Last ;
							float dist = DollVector_Diff.magnitude ;
							Debug.Log ("Pos=[" + X + "," + Y + "," + Z + "] dist=" + dist);
							if (dist >= 3f)
							{
								DollVector_Flag = true ;
							}
						}
					}
					
				}
				
				//檢查這次收到的 封包 是否處理完全
				if (ReadBufSize > 0)
				{
					byte[] buf1 = new byte[ReadBufSize] ;
					Array.Copy(ReadBuf, ProcessIndex, buf1, 0, ReadBufSize);
					Array.Copy(buf1, 0, ReadBuf, 0, ReadBufSize);
				}
			} 
			catch (Exception e) 
			{
				// An error closes the socket and ends the thread; the singleton is not rebuilt.
				Debug.LogError("Failed to clientSocket (UDP) error." + e);
				clientSocket.Close();
				break;
			}
		}
	}
	
	/// <summary>
	/// Parses ASCII digits with an optional leading '-' and one '.'. Only the last 6 integer digits
	/// and the first 5 fraction digits count. Example: "-12.34" gives 2·1 + 1·10 = 12 plus 3·0.1 +
	/// 4·0.01 = 0.34, negated to -12.34.
	/// </summary>
	float ByteConvertToFloat (byte [] data, int len)
	{
		float Out = 0;
		
		bool bMinus = false ;
		bool bPoint = true ;
		int i = 0 ;
		byte [] NumDot = new byte [len] ;
		byte [] NumPoint = new byte[len] ;
		int NumDotLen = 0 ;
		int DotPointLen = 0 ;
		float PointNum = 0 ;
		int AddNum = 0 ;
		
		if (data [0] == '-') 
		{
			bMinus = true ;
			i++ ;
		}
		
		while (i < len)
		{
			if (bPoint)
			{
				if (data[i] == '.')
				{
					bPoint = false ;
					i++ ;//吃點
				}
				else
				{
					NumDot [NumDotLen] = data[i] ;
					NumDotLen ++ ;
					i++ ;
				}
			}
			else
			{
				NumPoint[DotPointLen] = data[i] ;
				DotPointLen++ ;
				i++ ;
			}
		}
		
		AddNum = 0 ;
		
		if (NumDotLen > 0)
		{
			int [] Num = {1, 10, 100 , 1000, 10000, 100000} ;
			int j = NumDotLen - 1 ;
			int k = 0 ;
			while (j >= 0 && k < Num.Length)
			{
				AddNum += (NumDot [j] - '0') * Num[k] ;
				j-- ;
				k++ ;
			}
			
			Out = AddNum;
		}
		if (DotPointLen > 0)
		{
			PointNum = 0 ;
			
			float[] Num2 = { 0.1f, 0.01f, 0.001f, 0.0001f, 0.00001f};
			for (int j = 0 ; j < DotPointLen && j < Num2.Length; j++)
			{
				PointNum += (NumPoint[j] - '0') * Num2[j] ;
			}
			
			Out += PointNum ;
		}
		
		if (bMinus)
		{
			Out = -Out ;
		}
		return Out ;
	}
	
	
	// 關閉Socket
	public void Closed()
	{
		// Closing the socket makes the blocked ReceiveFrom throw, which ends the receive thread
		// through its catch.
		Debug.Log ("Socket Closed !! (UDP)");
		if (clientSocket != null) 
		{
			clientSocket.Close();
		}
	}
}
