// Stands in for the billboard ad server of GADgetClient and the coupon file server of couponCtrl: on 127.0.0.1 it answers adreqv2/ with the ad the host gives, serves its image and the files it is given, and records the impressions it is sent.
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

public class AdServer
{
	public string address;
	public List<string> impressions = new List<string>();
	public Dictionary<string, string> files = new Dictionary<string, string>();

	HttpListener listener = new HttpListener();
	byte[] image;
	string refresh;
	string impThreshold;

	public AdServer(byte[] image, string refresh, string impThreshold)
	{
		this.image = image;
		this.refresh = refresh;
		this.impThreshold = impThreshold;
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		address = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
		free.Stop();
		listener.Prefixes.Add(address);
		listener.Start();
		Thread thread = new Thread(Serve);
		thread.IsBackground = true;
		thread.Start();
	}

	void Serve()
	{
		while (true)
		{
			HttpListenerContext context;
			try
			{
				context = listener.GetContext();
			}
			catch (HttpListenerException)
			{
				return;
			}
			HttpListenerRequest request = context.Request;
			string path = request.Url.AbsolutePath;
			byte[] body;
			if (path == "/adreqv2/")
			{
				string inv = request.QueryString["inv_desc"];
				body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new Dictionary<string, string> {
					{ "imp_url", address + "imp?inv=" + inv },
					{ "ad_url", address + "ad.png" },
					{ "imp_url_gadget", address + "imp_gadget?inv=" + inv },
					{ "refresh", refresh },
					{ "imp_threshold", impThreshold }
				}));
				context.Response.ContentType = "application/json";
			}
			else if (path == "/ad.png")
			{
				body = image;
				context.Response.ContentType = "image/png";
			}
			else if (files.ContainsKey(path))
				body = Encoding.UTF8.GetBytes(files[path]);
			else if (path == "/imp" || path == "/imp_gadget")
			{
				impressions.Add(request.Url.PathAndQuery);
				body = Encoding.UTF8.GetBytes("ok");
			}
			else
			{
				context.Response.StatusCode = 404;
				body = new byte[0];
			}
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}

	public void Stop()
	{
		listener.Close();
	}
}
