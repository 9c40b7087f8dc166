namespace SydaTia.Game
{
    /// <summary>
    /// The floor count: one a field played, from 1.
    /// </summary>
    public class BoxData
    {
        private int m_CurFloor = 1;

        public int GetCurFloor()
        {
            return m_CurFloor;
        }

        public void AddFloor()
        {
            m_CurFloor++;
        }
    }
}
