namespace SydaTia.Game
{
    public class SkillData
    {
        public bool isUnlock;

        public void SetIsOnlock()
        {
            isUnlock = true;
        }
    }
}
