namespace SydaTia.Game
{
    public class SkillData
    {
        public bool isUnlock;

        /// <summary>
        /// Sets the flag only and sends no event, unlike FireAutomaticData.SetUnlock.
        /// </summary>
        public void SetIsUnlock()
        {
            isUnlock = true;
        }
    }
}
