/*
 * Both the shown text and the payout read the first entry of the save data's box list, so the two
 * come from the same stored value.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// Shows the oldest stored box; its button pays the value and removes the box.
    /// </summary>
    public class BoxShowPanel : AbstractPanel
    {
        [SerializeField] private Text m_ValueText;
        [SerializeField] private Button m_ClaimBtn;

        protected override void OnUIInit()
        {
            m_ClaimBtn.onClick.AddListener(OnClaim);
        }

        protected override void OnOpen()
        {
            // Needs at least one stored box, since index 0 of an empty list throws.
            m_ValueText.text = StringHelper.FormatBigMoney(new BigInteger(DataClassHandler<GameData>.data.boxCountList[0]));
        }

        private void OnClaim()
        {
            PlayerInfoMgr.AddCoins(new BigInteger(DataClassHandler<GameData>.data.boxCountList[0]));
            // Removed only after paying, because the line above reads this same entry.
            DataClassHandler<GameData>.data.boxCountList.RemoveAt(0);
            CloseSelfPanel();
        }
    }
}
