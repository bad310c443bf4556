/*
 * Layers music by setting exposed AudioMixer parameters in decibels. Start puts master and channel
 * 01 at 0 dB, 02 and 03 at -20, and the rest at -80, the bottom of the mixer's range. Each
 * MixerPlay method raises its channels to 0 dB. MixerPlay4 is the only one that lowers any, muting
 * 02 to 05 while opening 09 and 10.
 */
using UnityEngine;
using UnityEngine.Audio;

public class MixerControl : MonoBehaviour
{
    public AudioMixer myAudioMixer; //Mixer de audio
	private float volMaster; //Volume Master
	private float Vol_01, Vol_02, Vol_03, Vol_04, Vol_05, Vol_06, Vol_07, Vol_08, Vol_09; //Variables de cada canal de Audio. 
	private float Vol_10; //Variable de la musica del final
	private int saltos; //Saltos 
	
	void Start ()
	{
	volMaster = 0;
	myAudioMixer.SetFloat("masterVolume", volMaster);
			
	Vol_01 = 0;
	Vol_02 = -20;
	Vol_03 = -20;
	Vol_04 = -80;
	Vol_05 = -80; 
	Vol_06 = -80;
	Vol_07 = -80;
	Vol_08 = -80;
	Vol_09 = -80;
	Vol_10 = -80;
	
	// Each name passed to SetFloat must match a parameter exposed on the mixer asset.
	myAudioMixer.SetFloat("Vol_01", Vol_01);
	myAudioMixer.SetFloat("Vol_02", Vol_02);
	myAudioMixer.SetFloat("Vol_03", Vol_03);
	myAudioMixer.SetFloat("Vol_04", Vol_04);
	myAudioMixer.SetFloat("Vol_05", Vol_05);
	myAudioMixer.SetFloat("Vol_06", Vol_06);
	myAudioMixer.SetFloat("Vol_07", Vol_07);
	myAudioMixer.SetFloat("Vol_08", Vol_08);
	myAudioMixer.SetFloat("Vol_09", Vol_09);
	myAudioMixer.SetFloat("Vol_10", Vol_10);
	
	}

	void Update ()
	{
	}
	
	public void MixerPlay1 () //Musica Intro
	{
	Vol_04 = 0;
	myAudioMixer.SetFloat("Vol_04", Vol_04);
	}
	
	public void MixerPlay1_ () //Musica Intro
	{
	Vol_05 = 0;
	myAudioMixer.SetFloat("Vol_05", Vol_05);
	}

	
	public void MixerPlay2 () //Musica Des-Intro
	{
	Vol_06 = 0;
	myAudioMixer.SetFloat("Vol_06", Vol_06);
	}
	
	
	/// <summary>
	/// Channels raised earlier stay at 0 dB, so layers opened by previous calls keep playing
	/// alongside these two.
	/// </summary>
	public void MixerPlay3 () //Musica Loop
	{
	Vol_07 = 0;
	Vol_08 = 0;
	myAudioMixer.SetFloat("Vol_07", Vol_07);
	myAudioMixer.SetFloat("Vol_08", Vol_08);
	}
		
	public void MixerPlay4 () //Musica Final
	{
	Vol_09 = 0;
	Vol_10 = 0;
	Vol_02 = -80;
	Vol_03 = -80;
	Vol_04 = -80;
	Vol_05 = -80; 
	
	myAudioMixer.SetFloat("Vol_09", Vol_09);
	myAudioMixer.SetFloat("Vol_10", Vol_10);
	myAudioMixer.SetFloat("Vol_02", Vol_02);
	myAudioMixer.SetFloat("Vol_03", Vol_03);
	myAudioMixer.SetFloat("Vol_04", Vol_04);
	myAudioMixer.SetFloat("Vol_05", Vol_05); 
		
	}
	
	
}
