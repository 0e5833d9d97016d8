namespace CL_SoundName
{
}
