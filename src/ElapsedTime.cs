using System;
using UnityEngine;

// 경과시간 하나를 재기 위한 클래스 서로의 시간을 고려하지 않는다.
public class ElapsedTime
{
	public long started;
	public long stopped;
	public TimeSpan savedTS;

	/// <summary>
	/// Uses whatever units the caller stores in started and stopped.
	/// </summary>
	public long elapsedTime { get { return stopped - started; } }
}
