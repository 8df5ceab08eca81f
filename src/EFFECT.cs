/// <summary>
/// The marker members split the ranges that ScreenFX uses. Reordering or inserting members shifts
/// those ranges.
/// </summary>
public enum EFFECT
{
   //cam effects
   CAM_EFFECTS,
   CAM_VIGNETTE,
   CAM_COLOR,
   CAM_GRAIN,
   
   //element effect
   EL_EFFECTS,
   EL_EARTH,
   EL_WATER,
   EL_FIRE,
   
   
   //audio effects
   AUDIO_EFFECTS,
   A_LOWPASS,
   
   COUNT,
   INVALID
}
