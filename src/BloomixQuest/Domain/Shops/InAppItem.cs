/*
 * Carries a store pack's display data: title, gold amount, price, a sale value and a best-seller
 * flag, all read-only after construction. The string constructor stores the texts as given, and
 * the float one formats them.
 */
namespace BloomixQuest.Domain.Shops
{
	using CytaVan.Domain;

	public class InAppItem : DomainObject
    {
        private string _gold;
        private string _money;
        private string _title;
        private bool _isBestSeller;
        private int _isSale;

        public InAppItem(string title, string gold, string money, int isSale = 0, bool isBestSeller = false)
        {
            this._title = title;
            this._gold = gold;
            this._money = money;
            this._isSale = isSale;
            this._isBestSeller = isBestSeller;
        }

        public InAppItem(string title, float gold, float money, int isSale = 0, bool isBestSeller = false)
        {
            this._title = title;
            // For example gold 500 and money 4.99 give "+500" and "4.99". Both use the current
            // culture, so under other cultures the price may read "4,99".
            this._gold = string.Format("+{0}", gold);
            this._money = string.Format("{0}", money);
            this._isSale = isSale;
            this._isBestSeller = isBestSeller;
        }

        public string Gold
        {
            get { return this._gold; }
        }

        public string Currency
        {
            get { return this._money; }
        }

        public string Title
        {
            get { return this._title; }
        }

        public bool IsBestSeller
        {
            get { return this._isBestSeller; }
        }

        public int IsSale
        {
            get { return this._isSale; }
        }
    }
}
