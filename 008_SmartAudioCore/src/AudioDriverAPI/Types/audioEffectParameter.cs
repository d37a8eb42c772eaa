/*
 * Carries an angle and a distance for each of the eight speaker positions, then the listener's X
 * and Y position: eighteen doubles after an int size field.
 */
namespace SmartAudio.Core.AudioDriverAPI.Types
{
	/// <summary>
	/// This struct has no StructLayout attribute, but C# structs are sequential by default, so
	/// marshaling keeps this field order with default alignment.
	/// </summary>
	public struct audioEffectParameter 
	{
		public int 	SizeOfStucture;
		public double  SpeakerLFangle;
		public double  SpeakerLFdistance;
		public double  SpeakerRFangle;
		public double  SpeakerRFdistance;
		public double  SpeakerCenterangle;
		public double  SpeakerCenterdistance;
		public double  SpeakerSubangle;
		public double  SpeakerSubdistance;
		public double  SpeakerLBangle;
		public double  SpeakerLBdistance;
		public double  SpeakerRBangle;
		public double  SpeakerRBdistance;
		public double  SpeakerLSangle;
		public double  SpeakerLSdistance;
		public double  SpeakerRSangle;
		public double  SpeakerRSdistance;
		public double  listenerPositionX;
		public double  listenerPositionY;
	};
}
