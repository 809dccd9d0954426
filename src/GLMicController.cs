/*
 * Runs a microphone cycle of listening, recording and playing back through the attached
 * AudioSource. Callers start a state with MStartListen, MStartRecord, MStartPlay or MStop, and
 * poll the IsFrom... checks to learn when to move to the next state. Each frame, Update measures
 * the peak level of either the microphone or the playing output and advances the current state's
 * timer. It also tracks where the recording starts and ends inside the looping microphone clip.
 * MStartPlay cuts that span out of the clip and plays it, and _TalkValNormal maps the played level
 * to a 0 to 1 talking value.
 */
using UnityEngine;

/// <summary>
/// 功能：录音和播放器的状态管理
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class GLMicController : MonoBehaviour {

	public enum StatusEnum
	{
		NONE,
		LISTEN,
		RECORD,
		PLAY
	}
	//是否开启调试用的GUI
	public bool _dbgMode=true;
	
	//录音参数
	float m_delay_listen=0;
	/// <summary>
	/// Silence countdown for recording: it is reset to _AvgVol_DurationStart whenever the level
	/// exceeds _RecEndThre, and recording may end once it reaches 0.
	/// </summary>
	public float _AvgVol_Duration=1;	//说话间歇时间器
	public float _AvgVol_DurationStart=0.8f;
	public float _TalkMaxBound=0.1f;	//说话音量的上限
	public float _TalkMinBound=0;		//说话音量的下限
	
	//录音和播放状态参数
	public float _AvgVol=0;			//音量
	public float _AvgVol_Dragged=0;	//已经经过拖尾，平滑后的音量
	public float _TalkValNormal=0;	//截取范围后的说话状态
	
	public float _RecEndThre=0.02f;		//声音低于这个临界值、咋开始统计不说话时间
	public float _RecStaThre=0.05f;		//说话临界值

	public float _Had_Lis_Secs=0;		//已经倾听的时间
	public float _Had_Rec_Secs=0;		//已经录音的时间
	public float _Had_Ply_Secs=0;		//已经播放的时间
	
	public int _Mic_Rec_Freq=10000;	//录音频率
	public int _Mic_Max_Rec_Sec=15;	//录音最大时间
	
	/// <summary>
	/// Holds the most recent 256 samples that are examined for the peak level.
	/// </summary>
	float[] m_dataForCalAvgVol=new float[256];		//分析声音大小的缓冲区

	public StatusEnum _Status=StatusEnum.NONE;		//模块状态；

	/// <summary>
	/// Sample indexes into the microphone clip, which may wrap around its end, marking the span
	/// MStartPlay will replay.
	/// </summary>
	int m_rec_start_pos=0;			//声音缓冲区开始位置
	int m_rec_end_pos=0;			//声音缓冲区结束位置
	
	//计算声音分析的总强度, 并计算出系统的说话大小
	float CalAvgVol()
	{
        // Number of samples actually examined; it shrinks when fewer than 256 samples have been
        // recorded yet.
        int dataSize = m_dataForCalAvgVol.Length;
		switch(_Status)
		{
		case StatusEnum.NONE:
			_AvgVol=0;
			_AvgVol_Dragged=0;				
			return _AvgVol;
		case StatusEnum.PLAY:
			//播放声音
			this.GetComponent<AudioSource>().GetOutputData(m_dataForCalAvgVol,0);
			break;
		case StatusEnum.LISTEN:
		case StatusEnum.RECORD:
			//录音的声音
			int audioPos=Microphone.GetPosition(null)-m_dataForCalAvgVol.Length;
			if(audioPos<0)
			{
			    dataSize += audioPos;
				audioPos=0;
			}
			if ( Microphone.devices.Length > 0) {
				this.GetComponent<AudioSource>().clip.GetData(m_dataForCalAvgVol,audioPos);
			}
			break;
		}
		
		//http://unity3d.com/support/documentation/ScriptReference/AudioClip.GetData.html
		
		float avgVol = 0;
		//取缓冲区内的最大音量
		if(dataSize > 100){
			for(int qq=0;qq<dataSize;qq++)
			{
				if(avgVol<Mathf.Abs(m_dataForCalAvgVol[qq]))
				 	avgVol=Mathf.Abs(m_dataForCalAvgVol[qq]);
			}
		}
	
		//音量拖尾
		if(_AvgVol_Dragged>avgVol)
			_AvgVol_Dragged-=Time.deltaTime;
		else
			_AvgVol_Dragged=avgVol;

		if(_AvgVol_Dragged<0)_AvgVol_Dragged=0;
		
		_AvgVol=avgVol;//这才是原始音量
		
		return _AvgVol;
	}
	
	//停止播放状态
	public void MStop()
	{
		if(_Status!=StatusEnum.NONE)
		{
			MStartNone();
		}
	}
	
	//开始空闲状态
	public void MStartNone()
	{
		_Status=StatusEnum.NONE;
		_AvgVol=0;
		// Stops playback and the microphone, then frees the recorded clip.
		this.GetComponent<AudioSource>().Stop();
		Microphone.End(null);
		try
		{
			Destroy(this.GetComponent<AudioSource>().clip);
		}
		catch
		{}		
		dbg_log("Mic None");
	}
	
	//开始倾听状态
	//delay是延时多少秒后开始倾听，主要用来解决开始的播放声音被自己录制的问题
	public void MStartListen(float delay=0.3f)
	{
		// Update skips all analysis until this delay has run out.
		m_delay_listen=delay;
		
		_Status=StatusEnum.LISTEN;
		_Had_Lis_Secs=0;		//累计倾听器
		_AvgVol=0;
		this.GetComponent<AudioSource>().Stop();
		if(Microphone.IsRecording(null))
		{
			Microphone.End(null);
		}
		try
		{
			Destroy(this.GetComponent<AudioSource>().clip);
		}
		catch
		{}			
		
		Debug.Log("Microphone.devices:   "+Microphone.devices.Length);		
		if(Microphone.devices.Length>0)
		{
			// A looping clip, so listening can go on indefinitely while positions wrap.
			this.GetComponent<AudioSource>().clip=Microphone.Start(null,true,_Mic_Max_Rec_Sec,_Mic_Rec_Freq);
		}
		dbg_log("Mic Listen Started");
	}
	
	//开始录制状态
	public void MStartRecord()
	{
		_Status=StatusEnum.RECORD;
		// Collapses the talking range so that Update can widen it with this recording's peaks.
		_TalkMaxBound=_TalkMinBound;
		_Had_Rec_Secs=0;		//已经录音时长
		_AvgVol=0;
		_AvgVol_Duration=_AvgVol_DurationStart;
		this.GetComponent<AudioSource>().Stop();
		
		//如果没有处在录音状态
		if(!Microphone.IsRecording(null))
		{
			// A fresh non-looping recording starts at sample 0.
			this.GetComponent<AudioSource>().clip=Microphone.Start(null,false,_Mic_Max_Rec_Sec,_Mic_Rec_Freq);
			m_rec_start_pos=0;
			m_rec_end_pos=0;
		}
		else
		{
			//注意这个情况是，从倾听录音状态开始切换
			//由于调用的微妙问题，start函数却没有立即生效，所以需要自己切换到录音状态
			m_rec_end_pos=m_rec_start_pos;
			// Starts half a second before the current position, so the words that triggered
			// recording are kept, and counts that half second as already recorded. At 10000 Hz, a
			// position of 3000 gives -2000, which wraps below to 150000 - 2000 = 148000 in a 15 s
			// clip.
			m_rec_start_pos=Microphone.GetPosition(null)-_Mic_Rec_Freq/2;
			_Had_Rec_Secs=0.5f;
		}

		if(m_rec_start_pos<0)
		{
			m_rec_start_pos=this.GetComponent<AudioSource>().clip.samples+m_rec_start_pos;
		}
		dbg_log("Mic Record Started");
	}
	
	//开始播放状态
	public void MStartPlay()
	{
		_Status=StatusEnum.PLAY;
		_AvgVol=0;		
		_Had_Ply_Secs=0;		//已经播放时长		

		this.GetComponent<AudioSource>().Stop();
		this.GetComponent<AudioSource>().loop=false;
		this.GetComponent<AudioSource>().mute=false;
		
		//截取需要播放声音缓冲区内容
		if(Microphone.IsRecording(null))
		{
			Microphone.End(null);
			// Span length across the wrap, e.g. from 148000 to 20000 in 150000 samples gives
			// 22000, split into 2000 from the clip end and 20000 from its start.
			int length_to_end=m_rec_end_pos - m_rec_start_pos;
			if(length_to_end<0)
			{
				length_to_end+=this.GetComponent<AudioSource>().clip.samples;
			}
			int length_to_clip_end=this.GetComponent<AudioSource>().clip.samples-m_rec_start_pos;
			int length_part1=length_to_end<=length_to_clip_end?length_to_end:length_to_clip_end;
			int length_part2=length_to_end-length_part1;

			
			float[] totalData=new float[length_to_end];
			float[] data1=new float[length_part1];
			this.GetComponent<AudioSource>().clip.GetData(data1,m_rec_start_pos);
			data1.CopyTo(totalData,0);
			if(length_part2!=0)
			{
				float[] data2=new float[length_part2];
				this.GetComponent<AudioSource>().clip.GetData(data2,0);
				System.Array.Copy(data2,0,totalData,data1.Length,data2.Length);
			}
			// Writes the unwrapped span to the clip's beginning, so that play starts with the
			// recorded words.
			this.GetComponent<AudioSource>().clip.SetData(totalData,0);
		}
		this.GetComponent<AudioSource>().Play();
		
		dbg_log("Mic Play Started");
	}
	
	//是否从录音状态切换到播放状态
	public bool IsFromRecordToPlay()
	{
		if(_Status==StatusEnum.RECORD)
		{
			// Ends recording once silence lasted long enough or when within 0.6 s of the clip's
			// maximum length.
			if(_AvgVol_Duration<=0)
				return true;
			if(_Had_Rec_Secs+0.6f>=_Mic_Max_Rec_Sec)
				return true;
		}
		//根据声音播放方式略微修改
		if(_Status==StatusEnum.RECORD&&!DAL.DALPetInfo.UseSound)
			return true;
		return false;				
	}
	
	//是否从倾听状态切换到录音状态
	public bool IsFromListenToRecord()
	{
		// Listening turns into recording when the raw peak reaches _RecStaThre.
		if(_Status==StatusEnum.LISTEN && _AvgVol>=_RecStaThre 
			&& DAL.DALPetInfo.UseSound )
			return true;
		return false;
	}
	
	//是否从播放状态切换到倾听状态
	public bool IsFromPlayToListen()
	{
		// Playback ends early by a third of the silence window, e.g. 0.8 / 3 ≈ 0.27 s before the
		// recorded length, skipping most of the trailing silence.
		if(_Status==StatusEnum.PLAY && _Had_Ply_Secs>=_Had_Rec_Secs-_AvgVol_DurationStart/3)
			return true;
		return false;
	}
	
	void Update () {
		
		if(_Status==StatusEnum.LISTEN && m_delay_listen>0)
		{
			m_delay_listen-=Time.deltaTime;
			return;
		}		
		
		//计算声音分析的总强度
		CalAvgVol();
		
		//设置计时器
		switch(_Status)
		{
		case StatusEnum.NONE:
			break;
		case StatusEnum.LISTEN:
			_Had_Lis_Secs+=Time.deltaTime;
			// Tracks the live position so MStartRecord can back up from it.
			m_rec_start_pos=Microphone.GetPosition(null);
			break;
		case StatusEnum.RECORD:
			m_rec_end_pos=Microphone.GetPosition(null);
			_Had_Rec_Secs+=Time.deltaTime;		//已经录音时长	
			// Records the loudest peak as the upper bound of the talking range.
			if(_AvgVol>_TalkMaxBound) _TalkMaxBound=_AvgVol;
			if(_AvgVol>_RecEndThre)
				_AvgVol_Duration=_AvgVol_DurationStart;
			else
				_AvgVol_Duration-=Time.deltaTime;			

			break;
		case StatusEnum.PLAY:
			// Uses the source's play time in seconds, not wall time.
			_Had_Ply_Secs=this.GetComponent<AudioSource>().time;		//已经播放时长	
			//根据播放的最大最小值关系，确定说话状态
			// A recording that never rose above the minimum leaves no range, so the mouth stays shut.
			_TalkValNormal=(_TalkMaxBound>_TalkMinBound)?Mathf.Clamp01((_AvgVol_Dragged-_TalkMinBound)/(_TalkMaxBound-_TalkMinBound)):0;
			break;
		}
	}

	void Start () {
	
	}

	void OnGUI()
	{
		dgb_gui_info();
	}
	
	//显示一个GUI面板，用来输出和调试信息
	string m_dbg_log_str=string.Empty;			//要发送过带GUI的信息
	Vector2 m_dbg_gui_scrollPos=Vector2.zero;	//滚动条位置
	//记录log信息，输出到GUI
	void dbg_log(string str)
	{
		if(!_dbgMode)
		    return;     //如果不是debug模式，这直接返回
		// Newest entries go first; past 4000 characters only the first 1000, which are the newest,
		// are kept.
		m_dbg_log_str = Time.time +":" +str + "\n" +m_dbg_log_str;
		if(m_dbg_log_str.Length>4000)
			m_dbg_log_str=m_dbg_log_str.Substring(0,1000);
	}
	//调试时内置GUI界面
	void dgb_gui_info()
	{
		if(!_dbgMode)
			return;
		
		//进行归一化界面的处理
		const int fixedWidth=400;//设计界面固定宽度
		const int fixHeight=fixedWidth*4/3;//设计界面固定高度	
		// Scales a 400-wide design to the screen, e.g. an 800-pixel screen draws everything twice
		// as large.
		float xScale= (float)Screen.width / fixedWidth;
        GUI.matrix = Matrix4x4.TRS (Vector3.one, Quaternion.identity, new Vector3(xScale, xScale, 1));

		GUI.skin.box.alignment=TextAnchor.UpperLeft;
		m_dbg_gui_scrollPos=GUI.BeginScrollView(new Rect(10,10,fixedWidth-10,fixHeight-10),
			m_dbg_gui_scrollPos,new Rect(0,0,fixedWidth-30,fixedWidth*2));
		GUILayout.BeginArea(new Rect(0,0,fixedWidth-30,fixedWidth*2-20));
		
		GUILayout.BeginHorizontal();		
		GUILayout.Label("RecFreq");
		// The edited values take effect the next time the microphone is started; text that is not a
		// positive number keeps the value shown.
		int edited;
		if(int.TryParse(GUILayout.TextArea(_Mic_Rec_Freq.ToString()),out edited) && edited>0) _Mic_Rec_Freq=edited;

		GUILayout.Label("_Mic_Max_Rec_Sec");
		if(int.TryParse(GUILayout.TextArea(_Mic_Max_Rec_Sec.ToString()),out edited) && edited>0) _Mic_Max_Rec_Sec=edited;			
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		GUILayout.Box(
		"_Rec_Freq: "+_Mic_Rec_Freq+" , _Max_Rec_Sec: " +_Mic_Max_Rec_Sec+ " , "+_Status+
		"\nm_rec_start_pos:"+m_rec_start_pos+" m_rec_end_pos:"+m_rec_end_pos+
		"\n_Had_Lis_Secs: "+_Had_Lis_Secs+"\n_Had_Rec_Secs: "+_Had_Rec_Secs+"\n_Had_Ply_Secs: "+_Had_Ply_Secs+
		"\nMonoHeap:"+UnityEngine.Profiling.Profiler.GetMonoHeapSizeLong()/1024+"K MonoUsed:"+UnityEngine.Profiling.Profiler.GetMonoUsedSizeLong()/1024
		+"K Total:"+UnityEngine.Profiling.Profiler.GetTotalAllocatedMemoryLong()/1024+"K \nTotalReserve:"+UnityEngine.Profiling.Profiler.GetTotalReservedMemoryLong()/1024
		+" UnusedReserved:"+UnityEngine.Profiling.Profiler.GetTotalUnusedReservedMemoryLong()/1024);		
		GUILayout.EndHorizontal();
		
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("_RecStaThre="+_RecStaThre.ToString("f4"),GUILayout.Width(150));
		_RecStaThre=GUILayout.HorizontalSlider(_RecStaThre, 0, 1);
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("_RecEndThre="+_RecEndThre.ToString("F4"),GUILayout.Width(150));
		_RecEndThre=GUILayout.HorizontalSlider(_RecEndThre, 0, 1);
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("_AvgVol= "+_AvgVol.ToString("f4"),GUILayout.Width(150));
		// Display-only sliders: their return values are discarded, so they cannot change the
		// value.
		GUILayout.HorizontalSlider(_AvgVol,0,1);	
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("_AvgVolDrg= "+_AvgVol_Dragged.ToString("f4"),GUILayout.Width(150));
		GUILayout.HorizontalSlider(_AvgVol_Dragged,0,1);		
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("_AvgVolDur= "+_AvgVol_Duration.ToString("f4"),GUILayout.Width(150));
		GUILayout.HorizontalSlider(_AvgVol_Duration,0,_AvgVol_DurationStart);		
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("_TalkMinBound= "+_TalkMinBound.ToString("f4"),GUILayout.Width(150));
		_TalkMinBound=GUILayout.HorizontalSlider(_TalkMinBound,0,1);
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("_TalkMaxBound= "+_TalkMaxBound.ToString("f4"),GUILayout.Width(150));
		_TalkMaxBound=GUILayout.HorizontalSlider(_TalkMaxBound,0,1);			
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		GUILayout.Label("_TalkValNormal= "+_TalkValNormal.ToString("f4"),GUILayout.Width(150));
		GUILayout.HorizontalSlider(_TalkValNormal,0,1);			
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		// Changing pitch also changes playback speed, and therefore the play time that
		// IsFromPlayToListen compares.
		GUILayout.Label("audio.pitch= "+this.GetComponent<AudioSource>().pitch.ToString("f4"),GUILayout.Width(150));			this.GetComponent<AudioSource>().pitch=GUILayout.HorizontalSlider(this.GetComponent<AudioSource>().pitch,0.2f,3);			
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		if(GUILayout.Button("MicDevInfo"))
		{
			dbg_log("MicDevInfo");
			string[] devs=Microphone.devices;
			int rateMin,rateMax;
			for(int i=0;i<devs.Length;i++)
			{
				Microphone.GetDeviceCaps(devs[i],out rateMin,out rateMax);
				dbg_log("dev"+i+":"+devs[i]+", \tfreq[ "+rateMin+" ~ "+rateMax+" ] ");
			}		
			dbg_log("----------");
		}

		
		//测试按钮
		if(GUILayout.Button("StartListen"))
		{
			dbg_log("StartListen");
			MStartListen();
		}
		if(GUILayout.Button("StartRecord"))
		{
			dbg_log("StartRecord");
			MStartRecord();
		}
		if(GUILayout.Button("StartPlay"))
		{
			dbg_log("StartPlay");
			MStartPlay();
		}
		if(GUILayout.Button("Close"))
		{
			// Hides the panel and also stops dbg_log from recording messages.
			_dbgMode=false;
		}				
		GUILayout.EndHorizontal();
		
		GUILayout.Box(m_dbg_log_str);
				
		GUILayout.EndArea();
		
		GUI.EndScrollView();
		
	}
}
