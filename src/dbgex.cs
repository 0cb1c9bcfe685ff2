/*
 * Static debug helpers: fixed-precision text for vectors and numbers, named stopwatches that log
 * elapsed milliseconds, and a log path that goes to dmsg when one is set, else to the Unity
 * console. checkRunningDevice sends device, graphics, support and application details through that
 * path in five messages, and checkTexMemroyUsage logs each loaded texture's runtime memory with a
 * running total.
 */
#define ENABLE_LOG
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using UnityEngine;
using UnityEngine.Profiling;
using Debug = UnityEngine.Debug;

/**
 * @class dbgex
 * @brief Utils for debug. - ex: boost extension
 */
public class dbgex 
{
	public static Color clrLightPurple	= new Color(1.0f, 0.0f, 0.5f);
	public static Color clrDarkPurple	= new Color(0.5f, 0.0f, 0.5f);
	public static Color clrLightBlue	= new Color(0.0f, 0.75f, 1.0f);

	/** 유니티 Android Logcat에 표시해주는 장치는 Log Class message window 와 연결한다.
	 * @remarks Console 개체를 AddComponent 해야지 정상적으로 동작한다.*/
	public static Action<string> dmsg	= null;

 	/// <summary>
 	/// Each component gets four decimals, e.g. (1, 0.5, -2) becomes "x:1.0000, y:0.5000,
 	/// z:-2.0000".
 	/// </summary>
 	public static string vector2str(Vector3 v3_)
	{
		return string.Format("x:{0:F4}, y:{1:F4}, z:{2:F4}", v3_.x, v3_.y, v3_.z);
	}
	public static string vector2str(Vector2 v2_)
	{
		return string.Format("x:{0:F4}, y:{1:F4}", v2_.x, v2_.y);
	}
 	public static string float2str(float value_)
 	{
 		return string.Format("{0:F4}", value_);
 	}
 	public static string double2str(double value_)
 	{
 		return string.Format("{0:F4}", value_);
 	}

	/// <summary>
	/// Stopwatch entries live for the whole run, keyed by name; a name is registered on its first
	/// start and reused afterwards.
	/// </summary>
	static Dictionary<string, ElapsedTime> elapsedTimeDict = new Dictionary<string, ElapsedTime>();
	/// <summary>
	/// Calls to both timecheck methods are dropped at compile time unless the symbol
	/// elapsed_time_on is defined where they are called.
	/// </summary>
	[Conditional("elapsed_time_on")]
	public static void timecheck_Start(string name_)
	{
		ElapsedTime stp = null;
		if (elapsedTimeDict.ContainsKey(name_))
			stp = elapsedTimeDict[name_];
		else
		{
			stp = new ElapsedTime();
			elapsedTimeDict.Add(name_, stp);
		}
		// Starting a running name again overwrites its earlier start, so only the latest start
		// counts.
		stp.started = DateTime.Now.Ticks;
	}
	[Conditional("elapsed_time_on")]
	public static void timecheck_Stop(string name_, string cmtMsg_ = "")
	{
		if (elapsedTimeDict.ContainsKey(name_))
		{
			var stp = elapsedTimeDict[name_];
			stp.stopped = DateTime.Now.Ticks;
			// DateTime ticks are 100 ns each, so a span of 150000 ticks logs as 15.0000 ms.
			stp.savedTS = TimeSpan.FromTicks(stp.elapsedTime);
			Debug.Log(string.Format("#TimeCheck# {0} >> {1} => {2:F4} ms", name_, cmtMsg_, stp.savedTS.TotalMilliseconds));
		}
		else
		{
			// Stopping a name that was never started logs a warning and records nothing.
			Debug.LogWarning("#TimeCheck# ElapsedTime: " + name_ + ", no registered");
		}
	}

	public static void addAppLog(string msg)
	{
		// When dmsg is set, messages go only to it and not also to the console.
		if (null != dmsg)
		{
			dmsg(msg);
		}
		else
		{
			Debug.Log(msg);
		}
	}

	/// <summary>어플리케이션 실행 환경 정보 - 디바이스 정보, 그래픽 환경, 어플리케이션 데이터 폴더 위치 등</summary>
	public static void checkRunningDevice()
	{
		StringBuilder info = new StringBuilder(1024);
		info.AppendLine("[CheckDevice] - click to more info");
		// This header line is written on every platform; the actual platform is reported on the
		// next lines.
		info.AppendLine("- ANDROID");
		
		RuntimePlatform rtPlatform = Application.platform;
		info.Append("- RuntimePlatform: ");
		info.AppendLine(rtPlatform.ToString());
		// Resolution is the display's current mode while Ratio uses the game window size, e.g. a
		// 1920 by 1080 window gives 1.778.
		info.AppendFormat("- Resolution: {0} x {1} ( Ratio: {2:F3} )", Screen.currentResolution.width, Screen.currentResolution.height,
			(float)Screen.width / (float)Screen.height);

		addAppLog(info.ToString());

		// Clearing and refilling one builder splits the report into five separate log messages.
		info.Remove(0, info.Length);
		info.AppendFormat("--- SystemInfo - Device ---\n- deviceModel: {0}\n- deviceName: {1}\n- deviceUniqueIdentifier: {2}\n",
			SystemInfo.deviceModel, SystemInfo.deviceName, SystemInfo.deviceUniqueIdentifier);
		info.AppendFormat("\n- operatingSystem: {0}\n- processorCount: {1}\n- processorType: {2}",
			SystemInfo.operatingSystem, SystemInfo.processorCount.ToString(), SystemInfo.processorType);
		info.AppendFormat("\n- systemMemorySize: {0}MB, graphicsMemorySize: {1}MB", 
			SystemInfo.systemMemorySize.ToString(), SystemInfo.graphicsMemorySize.ToString());

		addAppLog(info.ToString());

		info.Remove(0, info.Length);
		info.AppendLine("--- SystemInfo - GraphicDevice ---");
		info.Append("- graphicsDeviceID: ");
		info.AppendLine(SystemInfo.graphicsDeviceID.ToString());
		info.Append("- graphicsDeviceName: ");
		info.AppendLine(SystemInfo.graphicsDeviceName);
		info.Append("- graphicsDeviceVersion: ");
		info.AppendLine(SystemInfo.graphicsDeviceVersion);
		info.Append("- graphicsShaderLevel: ");
		info.AppendLine(SystemInfo.graphicsShaderLevel.ToString());

		addAppLog(info.ToString());

		info.Remove(0, info.Length);
		info.AppendLine("--- SystemInfo - supports ---");

		info.Append("- supportedRenderTargetCount: ");
		info.AppendLine(SystemInfo.supportedRenderTargetCount.ToString());
		info.Append("- supportsComputeShaders: ");
		info.AppendLine(SystemInfo.supportsComputeShaders.ToString());
		info.Append("- supportsImageEffects: ");
		info.AppendLine(SystemInfo.supportsImageEffects.ToString());
		info.Append("- supportsShadows: ");
		info.AppendLine(SystemInfo.supportsShadows.ToString());
		info.Append("- supportsStencil: ");
		info.AppendLine(SystemInfo.supportsStencil.ToString());

		addAppLog(info.ToString());

		info.Remove(0, info.Length);
		info.AppendLine("--- Application - information ---" );
		info.Append("Application.dataPath: ");
		info.AppendLine(Application.dataPath);
		info.Append("- Application.persistentDataPath: ");
		info.AppendLine(Application.persistentDataPath);
		info.Append("- Application.systemLanguage: ");
		info.AppendLine(Application.systemLanguage.ToString());
		info.Append("- Application.targetFrameRate: ");
		info.AppendLine(Application.targetFrameRate.ToString());
		info.Append("- Application.temporaryCachePath: ");
		info.AppendLine(Application.temporaryCachePath.ToString());

		addAppLog(info.ToString());
	}

	/// <summary> 메모리 사용 확인, 2D Texture 사용량을 확인 (d_로 시작하는 Resource는 제외함. WinEditor Debug Mode 전용. 프로젝트 자체 Trick성 최적화 Resource) 유니티가 기본 기능으로 제공하긴 하지만 3D까지 포함함. 이건 Texture2D만 확인함. </summary>
	public static void checkTexMemroyUsage()
	{
		Type type = typeof(Texture);
		// The search uses Texture, so every texture kind among the loaded objects is listed,
		// including hidden ones.
		UnityEngine.Object[] objsTex = Resources.FindObjectsOfTypeAll(type);
		StringBuilder sb = new StringBuilder(string.Empty);
		long mem = 0;
		// Walking from the end makes Size#1 the last array element; skipped "d_" names still use
		// up a number, so the numbering can have gaps.
		for (int i = objsTex.Length - 1; i >= 0; --i)
		{
			if (!objsTex[i].name.StartsWith("d_"))
			{
				// The total is kept in bytes and shown in whole KB by integer division, e.g. 1536
				// bytes reads as 1KB.
				mem += Profiler.GetRuntimeMemorySizeLong(objsTex[i]);
				sb.Append(type.ToString());
				sb.Append(" Size#");
				sb.Append(objsTex.Length - i);
				sb.Append(" : ");
				sb.Append(objsTex[i].name);
				sb.Append(" / InstID: ");
				sb.Append(objsTex[i].GetInstanceID());
				sb.Append(" / Mem: ");
				sb.Append(Profiler.GetRuntimeMemorySizeLong(objsTex[i]).ToString());
				sb.Append("B / Total: ");
				sb.Append(mem / 1024L);
				sb.Append("KB ");
				sb.AppendLine();
			}
		}
		// The whole list goes out as one console message, not through addAppLog.
		Debug.Log("Tex2D Inspect: " + sb.ToString());
	}
}
