/*
 * Delegate types for callbacks that receive an XML info string, a picture frame or a sound frame.
 */
namespace CydaTra.BrirarelManagerFiles {
	public delegate void SetInfoHandler(string xmlInfo);
	public delegate void SetPictureHandler(FrameInfo frame);
	public delegate void SetSoundFrameHandler(SoundFrameInfo frameInfo);
}
