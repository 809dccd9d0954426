/*
 * Drives the talk-back loop: a generated WAV named in GAME_MIC_WAV is read as microphone input.
 * The tests step frames until the microphone controller moves between LISTEN, RECORD, PLAY and
 * NONE. They also check that sound off, sleeping, a playing clip or a tap reaction keep listening
 * off, and how many samples ChangeVoice keeps.
 */
using System;
using System.IO;
using DAL;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

namespace Game.Tests
{
	public class TalkTests : GameWorld, IDisposable
	{
		// A 10 kHz PCM16 WAV: quiet, then a loud tone, then quiet (seconds each); the microphone stand-in plays it.
		void Voice(float quiet, float loud, float after)
		{
			string path = Path.Combine(Dir, "voice.wav");
			// For example, Voice(5, 1, 10) gives n = 160000 samples, loud from sample 50000
			// through 59999.
			int rate = 10000, n = (int)((quiet + loud + after) * rate);
			using (BinaryWriter w = new BinaryWriter(File.Create(path)))
			{
				// 36 + n*2 is the RIFF size: the remaining header bytes plus two bytes per sample.
				w.Write("RIFF".ToCharArray()); w.Write(36 + n * 2); w.Write("WAVEfmt ".ToCharArray());
				w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(rate); w.Write(rate * 2); w.Write((short)2); w.Write((short)16);
				w.Write("data".ToCharArray()); w.Write(n * 2);
				for (int i = 0; i < n; i++)
					w.Write(i >= quiet * rate && i < (quiet + loud) * rate ? (short)(16000 * Math.Sin(i * 0.3)) : (short)0);
			}
			Environment.SetEnvironmentVariable("GAME_MIC_WAV", path);
		}

		GLMicController.StatusEnum RunUntil(GLMicController.StatusEnum s, float seconds)
		{
			// Stops at the wanted status or when the time runs out. The status is returned either
			// way, so an assertion shows what was reached instead.
			for (float t = 0; t < seconds && Mic._Status != s; t += EngineHost.FrameSeconds) EngineHost.Step(1);
			return Mic._Status;
		}

		/// <summary>
		/// Environment variables are process-wide, so it is cleared to keep later tests from
		/// reading this file.
		/// </summary>
		void IDisposable.Dispose() { Environment.SetEnvironmentVariable("GAME_MIC_WAV", null); Dispose(); }

		[Fact]
		public void TalkingBack_RecordsTheVoiceAndPlaysItBackWithTheMouthFollowing()
		{
			Voice(5, 1, 10);
			Boot();
			Assert.Equal(GLMicController.StatusEnum.LISTEN, Mic._Status);
			// The loud part starts at 5 s, inside the 6 s budget.
			Assert.Equal(GLMicController.StatusEnum.RECORD, RunUntil(GLMicController.StatusEnum.RECORD, 6));
			Assert.Equal("listen_001", Ani.m_currentAniClip);
			Assert.Equal(GLMicController.StatusEnum.PLAY, RunUntil(GLMicController.StatusEnum.PLAY, 3));
			Assert.Equal("speak_001", Ani.m_currentAniClip);
			Assert.True(Mic.GetComponent<AudioSource>().isPlaying);
			float mouth = 0;
			for (int i = 0; i < 30; i++) { EngineHost.Step(1); mouth = Math.Max(mouth, Mic._TalkValNormal); }
			Assert.True(mouth > 0.5f);
			Assert.Equal(GLMicController.StatusEnum.LISTEN, RunUntil(GLMicController.StatusEnum.LISTEN, 3));
		}
	
		[Fact]
		public void TalkingBack_NothingRecordedWithSoundOffOrAsleep()
		{
			Voice(4, 1, 10);
			Boot();
			DALPetInfo.UseSound = false;
			// Sound is off through the loud part from 4 s to 5 s, so listening never turns into
			// recording.
			Assert.Equal(GLMicController.StatusEnum.LISTEN, RunUntil(GLMicController.StatusEnum.RECORD, 4));
			DALPetInfo.SetSleeping(true);
			Assert.Equal(GLMicController.StatusEnum.NONE, RunUntil(GLMicController.StatusEnum.RECORD, 2));
		}

		[Fact]
		public void TalkingBack_NoListeningWhileASoundOrAReactionPlays()
		{
			Boot();
			string idle = Ani.m_currentAniClip;
			while (Ani.m_currentAniClip == idle) EngineHost.Step(1);
			Mic.MStop();
			AudioSource pet = Ani.GetComponent<AudioSource>();
			// 5000 samples at 10000 Hz last 0.5 s, so listening is off at 0.4 s and back by 0.6 s.
			pet.clip = AudioClip.Create("voice", 5000, 1, 10000, false);
			pet.Play();
			EngineHost.RunFor(0.4f);
			Assert.Equal(GLMicController.StatusEnum.NONE, Mic._Status);
			EngineHost.RunFor(0.2f);
			Assert.Equal(GLMicController.StatusEnum.LISTEN, Mic._Status);
			Tap(GameObject.Find("HS_head"));
			EngineHost.RunFor(0.5f);
			Assert.Equal(GLMicController.StatusEnum.NONE, Mic._Status);
			EngineHost.RunFor(1f);
			Assert.Equal(GLMicController.StatusEnum.LISTEN, Mic._Status);
		}

		[Fact]
		public void TalkingBack_ChangeVoiceRaisesThePitch()
		{
			float[] d = new float[1000];
			for (int i = 0; i < d.Length; i++) d[i] = i;
			Assert.Equal(800, GLSoundChanger.ChangeVoice(d, 10000));
			Assert.Equal(new float[] { 0, 1, 2, 3, 5, 6, 7, 8, 10 }, d[..9]);
			// The expected values drop every fifth sample: output k comes from input k + k / 4, so
			// 799 + 199 = 998, and 1000 samples give 800.
			Assert.Equal(998, d[799]);
		}
	}
}
