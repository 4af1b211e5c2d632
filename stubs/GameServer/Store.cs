// Stand-in of the game's web server: its in-memory data (catalogues, prices, players, codes), seeded fresh by each new Store.
namespace GameServer
{
    public class Item
    {
        public const int Free = 0;        // everybody owns it, never sold
        public const int NotForSale = -1; // nobody can own it through the server

        public string Name;
        public int Price;

        public Item(string name, int price) { Name = name; Price = price; }
    }

    public class Player
    {
        public int Id;
        public string Name, Email, Password;
        public int Gold, Diamonds, Conquests, Invasions, Defeats;
        public int FavWeapon = 1;  // weapon id (catalogue index + 1); 1 is XTR-5
        public int Character = 1;  // 1 Foca, 2 Tako, 3 Perro (as ChosenInfo numbers them)
        public HashSet<int> Weapons = new HashSet<int>();     // bought weapon ids (free ones are not listed)
        public HashSet<int> Accessories = new HashSet<int>(); // accessory ids (catalogue index + 1)
        public bool SignedIn;
    }

    public class Store
    {
        // Shop order. Ids are index + 1: the client reads the ownership flag of view index i at i + 1.
        // Index 0 and 8 are free, 12 is "próximamente", 24 is found during matches (ComprarArma).
        public List<Item> Weapons = new List<Item>
        {
            new Item("XTR-5", Item.Free), new Item("U-Xplode", 150), new Item("U-Plant", 150),
            new Item("U-Surprise", 150), new Item("FuzzRifle", 200), new Item("BumbaRifle", 200),
            new Item("BumbaGun", 200), new Item("Mrpina", 250), new Item("Machete", Item.Free),
            new Item("Phyton", 250), new Item("Proton", 300), new Item("Tesla", 300),
            new Item("Proximamente", Item.NotForSale), new Item("Thaitan", 350), new Item("Combo", 350),
            new Item("EggTimer", 200), new Item("SpartanKick", 250), new Item("MasterDuster", 300),
            new Item("UltraMasterDuster", 450), new Item("Hades", 500), new Item("Wash", 150),
            new Item("Bambi", 200), new Item("Splash", 150), new Item("ArmaExtra", 300),
            new Item("PowerUp", Item.NotForSale),
        };

        // Same order as ChangeAccesories' EditButtons groups. Ids are index + 1 (the client uses id - 1).
        public List<Item> Accessories = new List<Item>
        {
            new Item("Towdy", 100), new Item("Mechahed", 150), new Item("Chullo", 80), new Item("Bompier", 120),
            new Item("Cap", 50), new Item("Afrojackson", 100), new Item("Spartan", 200), new Item("Roshis", 150),
            new Item("Charles", 120), new Item("Kenyans", 80),
        };

        public List<Player> Players = new List<Player>();

        // One-use codes: code -> already used.
        public Dictionary<string, bool> Codes = new Dictionary<string, bool>
        {
            { "DIAMANTE1", false }, { "DIAMANTE2", false }, { "USADO", true },
        };

        public Store()
        {
            // name, password, gold, diamonds, conquests, invasions, defeats, favourite weapon id, character, weapons, accessories
            Add("foca", "1234", 500, 2, 12, 20, 7, 2, 1, new[] { 2 }, new[] { 5 });
            Add("tako", "tako1", 300, 1, 40, 55, 10, 8, 2, new[] { 8, 11 }, new[] { 1 });
            Add("perro", "perro1", 50, 0, 35, 41, 12, 19, 3, new[] { 18, 19 }, new[] { 7 });
            Add("ana", "ana1", 1000, 5, 30, 33, 9, 1, 1, new int[0], new int[0]);
            Add("luis", "luis1", 200, 0, 25, 30, 15, 5, 2, new[] { 5 }, new[] { 2, 3 });
            Add("marta", "marta1", 150, 3, 20, 26, 11, 1, 3, new int[0], new int[0]);
            Add("pedro", "pedro1", 80, 0, 15, 18, 20, 9, 1, new int[0], new int[0]);
            Add("sofia", "sofia1", 400, 1, 10, 14, 5, 16, 2, new[] { 16 }, new[] { 9 });
            Add("diego", "diego1", 120, 0, 8, 10, 22, 1, 3, new int[0], new int[0]);
            Add("lucia", "lucia1", 90, 2, 6, 9, 3, 1, 1, new int[0], new[] { 10 });
            Add("carlos", "carlos1", 60, 0, 4, 6, 8, 1, 2, new int[0], new int[0]);
            Add("elena", "elena1", 0, 0, 2, 3, 1, 1, 3, new int[0], new int[0]);
        }

        public Player Add(string name, string password, int gold, int diamonds, int conquests, int invasions,
            int defeats, int favWeapon, int character, int[] weapons, int[] accessories, string email = null)
        {
            var p = new Player
            {
                Id = Players.Count + 1, Name = name, Email = email ?? name + "@example.com", Password = password,
                Gold = gold, Diamonds = diamonds, Conquests = conquests, Invasions = invasions, Defeats = defeats,
                FavWeapon = favWeapon, Character = character,
                Weapons = new HashSet<int>(weapons), Accessories = new HashSet<int>(accessories),
            };
            Players.Add(p);
            return p;
        }

        public Player ById(string id) => Players.FirstOrDefault(p => p.Id.ToString() == id);

        public Player ByName(string name) => Players.FirstOrDefault(p => p.Name == name);

        public bool OwnsWeapon(Player p, int id) => Weapons[id - 1].Price == Item.Free || p.Weapons.Contains(id);
    }
}
