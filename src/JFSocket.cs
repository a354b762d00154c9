/*
 * A singleton TCP client that connects to the game server in its constructor and then starts a
 * background thread to receive data. The thread appends each received chunk to ReadBuf.
 * SplitPackage then cuts the buffered stream into packets using an 8-byte header: an int 0
 * followed by the body length. Each body is stored in the ReadBufGame ring. ReadBufGameNo is the
 * write slot and is compared against ProcBufGameNo. Outgoing data goes either as a UTF-8 string,
 * with a send that waits up to 5 seconds, or as raw bytes sent synchronously.
 */
using System;
using System.IO;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

public class JFSocket
{
	private Socket clientSocket = null;

	public static string ServerURL = "game.example";
	private string ServerIP = "203.0.113.217";
	private int ServerPort = 10116;

	public bool SocketConnectFlag;

	/// <summary>
	/// Ring of 1000 received packet bodies. ReadBufGameNo wraps from 1000 back to 0.
	/// </summary>
	public byte[][] ReadBufGame = new byte[1000][];
	public int ReadBufGameNo;
	public int ProcBufGameNo;

	/// <summary>
	/// Holds bytes that have not yet been split into packets. Each receive of up to 4 KB is
	/// appended at offset ReadBufSize.
	/// </summary>
	private byte[] ReadBuf = new byte[1024 * 8];
	private int ReadBufSize;

	/// <summary>等待下一个包的大小，初始是8，通过第一个包可以得到当前包的大小，然后就等下个包的大小，以此类推。</summary>
	private int WaitNextPackageSize = 8;
	/// <summary>处理包索引位置</summary>
	private int ProcessIndex;

	private static JFSocket instance;

	private JFSocket()
	{
		Debug.Log("JFSocket Socket() 建立Socket，連接類型為TCP");
		try
		{
			clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

			// If GetIP returns null, IPAddress.Parse throws, so the failure is handled by the
			// catch below and the connect flag stays false.
			ServerIP = GetIP(ServerURL);
			Debug.Log("JFSocket Socket() Server端IP地址=" + ServerIP + " Server端URL=" + ServerURL);
			IPAddress ip = IPAddress.Parse(ServerIP);
			IPEndPoint point = new IPEndPoint(ip, ServerPort);
			clientSocket.Connect(point);
			Debug.Log("clientSocket.Connect()");
		}
		catch (Exception E)
		{
			Debug.LogError("Failed to clientSocket error." + E);
			clientSocket.Close();
			SocketConnectFlag = false;
			return;
		}
		SocketConnectFlag = true;
		SocketNetwork.Major_Status = 1;
		Debug.Log("SocketConnectFlag = true");

		//清空数据
		ReadBufGameNo = ProcBufGameNo = 0;
		ReadBufGame[ReadBufGameNo] = new byte[WaitNextPackageSize];
		ReadBufSize = 0;
		Debug.Log("ReadBufGame clean");
		WaitNextPackageSize = 8;
		ProcessIndex = 0;
		// 开启线程用于接受服务端返回消息
		Thread thread = new Thread(ReceiveSocket);
		thread.IsBackground = true;
		thread.Start();
		Debug.Log("JFSocket Thread() 与socket建立连接成功，开启线程接受服务端数据。");
	}

	public static JFSocket GetInstance()
	{
		if (instance == null)
		{
			// The instance is kept even if the constructor failed to connect, so later calls
			// return the same unconnected object and never retry.
			instance = new JFSocket();
		}
		return instance;
	}

	void connectCallback(IAsyncResult asyncConnect)
	{
		Debug.Log("Connect Success");
	}

	/// <summary>
	/// 接受服务端返回数据线程，会在程序退出时自动退出。
	/// </summary>
	void ReceiveSocket()
	{
		Debug.Log("ReceiveSocket Thread() 线程开启,接受服务端数据。");
		while (true)
		{
			if (!clientSocket.Connected)
			{
				Debug.LogError("Failed to clientSocket server.");
				SocketConnectFlag = false;
				clientSocket.Close();
				break;
			}
			try
			{
				byte[] ReadBufMsg = new byte[1024 * 4];
				// Receive blocks until data arrives. A return of 0 means the peer closed the
				// connection.
				int ThisReadSize = clientSocket.Receive(ReadBufMsg);
				// 可能接受到0的包，就关闭socket
				if (ThisReadSize <= 0)
				{
					Debug.LogError("ThisReadSize <= 0");
					clientSocket.Close();
					SocketConnectFlag = false;
					break;
				}
				Array.Copy(ReadBufMsg, 0, ReadBuf, ReadBufSize, ThisReadSize);
				ReadBufSize += ThisReadSize;

				// SplitPackage runs only once enough bytes are buffered for the next header or
				// body.
				if (ReadBufSize >= WaitNextPackageSize)
				{
					SplitPackage();
				}

			}
			catch (Exception E)
			{
				Debug.LogError("Failed to clientSocket error." + E);
				clientSocket.Close();
				SocketConnectFlag = false;
				break;
			}

		}
		SocketConnectFlag = false;
	}

	/// <summary>
	/// 处理接受到的数据包
	/// </summary>
	private void SplitPackage()
	{
		// For example, with bytes 0,0,0,0 then 20,0,0,0, the header sets WaitNextPackageSize to 20
		// and removes 8 from ReadBufSize. The next 20 bytes have a nonzero first int, so they are
		// copied whole into a ring slot, and the wait size drops back to 8. BitConverter reads the
		// ints in host byte order.
		while (ReadBufSize >= WaitNextPackageSize)
		{
			// 得到包的大小
			byte[] HeadType = new byte[4];
			Array.Copy(ReadBuf, ProcessIndex, HeadType, 0, 4);
			ProcessIndex += 4;
			int _PackageHead = BitConverter.ToInt32(HeadType, 0);
			// 如果是0，表示下个包为真实的包
			if (_PackageHead == 0)
			{
				byte[] headLen = new byte[4];
				Array.Copy(ReadBuf, ProcessIndex, headLen, 0, 4);
				ProcessIndex += 4;
				WaitNextPackageSize = BitConverter.ToInt32(headLen, 0);
				ReadBufSize -= 8;
			}
			else
			{
				//否则表示接受到了一个完整包数据
				ProcessIndex -= 4;
				ReadBufGame[ReadBufGameNo] = new byte[WaitNextPackageSize];
				Array.Copy(ReadBuf, ProcessIndex, ReadBufGame[ReadBufGameNo], 0, WaitNextPackageSize);
				ProcessIndex += WaitNextPackageSize;
				ReadBufGameNo++;
				if(ReadBufGameNo == 1000)
				{
					ReadBufGameNo = 0;
				}

				// When the write slot catches up with ProcBufGameNo, every buffered byte is
				// discarded instead of being counted down.
				if(ReadBufGameNo == ProcBufGameNo)
				{
					ReadBufSize = 0;
					Debug.LogError("ReadBufGameNo==ProcBufGameNo");
				}
				else
				{
					ReadBufSize -= WaitNextPackageSize;
					WaitNextPackageSize = 8;
				}
			}
		}

		// 如果还有剩余的数据，将它移动到数组开头
		if (ReadBufSize > 0)
		{
			// Leftover bytes start at ProcessIndex. They are moved to the front of ReadBuf through
			// a temporary copy so the next receive appends after them.
			byte[] NexTimeTemp = new byte[ReadBufSize];
			Array.Copy(ReadBuf, ProcessIndex, NexTimeTemp, 0, ReadBufSize);
			Array.Copy(NexTimeTemp, 0, ReadBuf, 0, ReadBufSize);

		}
		// 重置开始位置
		ProcessIndex = 0;
	}

	/// <summary>
	/// 发送字符串数据
	/// </summary>
	/// <param name="str"></param>
	public void SendMessage(string str)
	{
		byte[] sendBytes = Encoding.UTF8.GetBytes(str);

		if (!clientSocket.Connected)
		{
			Debug.LogError("Failed to clientSocket server.");
			clientSocket.Close();
			return;
		}

		try
		{
			
			IAsyncResult _asyncSend = clientSocket.BeginSend(sendBytes, 0, sendBytes.Length, SocketFlags.None, new AsyncCallback(sendCallback), clientSocket);

			//设定线程最长5秒待接
			bool isSuccess = _asyncSend.AsyncWaitHandle.WaitOne(5000, true);
			
			if (!isSuccess)
			{
				clientSocket.Close();
				Debug.Log("Failed to SendMessage server.");
			} 
		}catch{
			Debug.Log("send message error");
		}
	}

	/// <summary>
	/// 发送字节数据
	/// </summary>
	/// <param name="data"></param>
	public bool SendMessage(byte[] data)
	{
		if (!clientSocket.Connected)
		{
			Debug.LogError("Failed to clientSocket server.");
			clientSocket.Close();
			return false;
		}

		try
		{
			int HeadNum = data.Length;

			// This is a blocking send of the caller's bytes as given. The result is true on
			// success and false if the socket is disconnected or throws.
			clientSocket.Send(data);
			return true;
		}catch(Exception e){
			Debug.Log("send message error: " + e);
		}
		return false;
	}

	/// <summary>
	/// 发送数据回调
	/// </summary>
	/// <param name="asyncSend"></param>
	void sendCallback(IAsyncResult asyncSend)
	{
	}

	/// <summary>
	/// 关闭Socket
	/// </summary>
	public void Closed()
	{
		Debug.Log("Socket Closed !!");
		// Shutdown is called only on a connected socket, so a socket that is already closed is
		// left untouched.
		if (clientSocket != null && clientSocket.Connected)
		{
			clientSocket.Shutdown(SocketShutdown.Both);
			clientSocket.Close();
		}
	}

	/// <summary>
	/// 通过URL获取IP 
	/// </summary>
	/// <param name="url">URL</param>
	public static string GetIP(string url)
	{ 
		Debug.Log("GetIP 0:" + url);
		url = url.Replace("http://", string.Empty);
		url = url.Replace("https://",string.Empty);
		
		// After the scheme prefix is stripped, anything from the first slash onward is treated as
		// a path and cut off before the DNS lookup.
		int pathIndex = url.IndexOf("/");
		if(pathIndex > 0)
		{
			url = url.Substring(0, pathIndex);
		}
	
		try
		{
			IPHostEntry ipHost = Dns.GetHostEntry(url);
			if (ipHost.AddressList.Length > 0)
			{
				// Only the first resolved address is used. The method returns null when no
				// addresses are found or the lookup throws.
				return ipHost.AddressList[0].ToString();
			}
			
		}catch{
			Debug.Log("Could not get IP for URL " + url);
		}
		return null;
	}
}
