// Stand-in of the game's web server (http://game-server.example:8080/...?format=json), answering as the game's WWW callers parse.
//
// Seed (fresh on every App.Start / Build; see Store.cs):
//   Players (id name/password gold diamonds conquests invasions defeats, favourite weapon id, character id):
//     1 foca/1234     500 2 12 20  7  fav 2 U-Xplode           char 1 Foca   owns U-Xplode; accessory Cap
//     2 tako/tako1    300 1 40 55 10  fav 8 Mrpina             char 2 Tako   owns Mrpina, Proton; accessory Towdy
//     3 perro/perro1   50 0 35 41 12  fav 19 UltraMasterDuster char 3 Perro  owns MasterDuster, UltraMasterDuster; Spartan
//     4 ana/ana1     1000 5 30 33  9  fav 1 XTR-5              char 1
//     5 luis/luis1    200 0 25 30 15  fav 5 FuzzRifle          char 2        owns FuzzRifle; Mechahed, Chullo
//     6 marta/marta1  150 3 20 26 11  fav 1                    char 3
//     7 pedro/pedro1   80 0 15 18 20  fav 9 Machete            char 1
//     8 sofia/sofia1  400 1 10 14  5  fav 16 EggTimer          char 2        owns EggTimer; Charles
//     9 diego/diego1  120 0  8 10 22  fav 1                    char 3
//    10 lucia/lucia1   90 2  6  9  3  fav 1                    char 1        accessory Kenyans
//    11 carlos/carlos1 60 0  4  6  8  fav 1                    char 2
//    12 elena/elena1    0 0  2  3  1  fav 1                    char 3
//   Everybody owns the free weapons XTR-5 (id 1) and Machete (id 9). E-mails are <name>@example.com. Nobody is signed in.
//   Codes: DIAMANTE1 and DIAMANTE2 unused (one diamond each, once); USADO already used.
//   Weapons (id = index + 1, price in gold; 0 free, - not for sale):
//     XTR-5 0, U-Xplode 150, U-Plant 150, U-Surprise 150, FuzzRifle 200, BumbaRifle 200, BumbaGun 200, Mrpina 250,
//     Machete 0, Phyton 250, Proton 300, Tesla 300, Proximamente -, Thaitan 350, Combo 350, EggTimer 200,
//     SpartanKick 250, MasterDuster 300, UltraMasterDuster 450, Hades 500, Wash 150, Bambi 200, Splash 150,
//     ArmaExtra 300, PowerUp -
//   Accessories (id = index + 1): Towdy 100, Mechahed 150, Chullo 80, Bompier 120, Cap 50, Afrojackson 100,
//     Spartan 200, Roshis 150, Charles 120, Kenyans 80
//   New players start with 100 gold, nothing else, favourite weapon XTR-5 and character Foca.
//
// Answers: lists and records are JSON strings (quotes included) split by '|' or '-' on the client; the login is a
// bare id or -1; yes/no answers are bare true/false; purchases answer a plain Spanish message the shop shows as is.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.Extensions.Logging;

namespace GameServer
{
    public static class App
    {
        public static Store Store { get; private set; }

        static readonly string[] CharacterNames = { "", "Foca", "Tako", "Perrote" }; // LoginGetDataUser knows the dog as "Perrote"

        // Builds and starts the server on url (e.g. "http://127.0.0.1:5080") with fresh seed data.
        public static WebApplication Start(string url)
        {
            var app = Build(new[] { "--urls", url });
            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }

        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var app = builder.Build();
            var s = Store = new Store();

            // Each path segment is decoded once, as sent: the route sees the raw path (a '/' inside a value
            // stays %2F, even in a proxy-form request), then each route value is unescaped.
            app.Use((ctx, next) =>
            {
                string raw = ctx.Features.Get<IHttpRequestFeature>().RawTarget.Split('?')[0];
                ctx.Request.Path = new PathString(raw.StartsWith("/") ? raw : raw.Substring(raw.IndexOf('/', raw.IndexOf("://") + 3)));
                return next(ctx);
            });
            app.UseRouting();
            app.Use((ctx, next) =>
            {
                foreach (var key in ctx.Request.RouteValues.Keys.ToList())
                    ctx.Request.RouteValues[key] = Uri.UnescapeDataString(ctx.Request.RouteValues[key].ToString());
                return next(ctx);
            });

            app.MapGet("/ListArmas", () => Json(Quoted("|" + string.Join("|", s.Weapons.Select(w => w.Name)) + "|")));
            app.MapGet("/ListAcc", () => Json(Quoted("|" + string.Join("|", s.Accessories.Select(a => a.Name)) + "|")));

            app.MapGet("/getRankingData", () =>
            {
                lock (s)
                {
                    var rows = s.Players.OrderByDescending(p => p.Conquests).ThenBy(p => p.Id).Take(10)
                        .Select(p => $"{p.Name}|{p.Character}|{p.Conquests}|{p.Invasions}|{p.Defeats}");
                    return Json(Rows(rows));
                }
            });

            app.MapGet("/LorritiaLogin/{user}/{password}", (string user, string password) =>
            {
                lock (s)
                {
                    var p = s.ByName(user);
                    if (p == null || p.Password != password) return Json("-1");
                    p.SignedIn = true;
                    return Json(p.Id.ToString());
                }
            });

            app.MapGet("/getUserData/{id}", (string id) =>
            {
                lock (s)
                {
                    var p = s.ById(id);
                    if (p == null) return Results.NotFound();
                    return Json(Quoted($"|{p.Name}|{p.Conquests}|{p.Invasions}|{p.Defeats}|{p.Diamonds}|{p.Gold}|" +
                        $"{s.Weapons[p.FavWeapon - 1].Name}|{p.FavWeapon}|{CharacterNames[p.Character]}|{p.Character}"));
                }
            });

            app.MapGet("/comprobarArmas/{id}", (string id) =>
            {
                lock (s)
                {
                    var p = s.ById(id);
                    if (p == null) return Results.NotFound();
                    var ids = Enumerable.Range(1, s.Weapons.Count).Where(w => s.OwnsWeapon(p, w));
                    return Json(Rows(ids.Select(w => $"{p.Id}|{w}|1")));
                }
            });

            app.MapGet("/comprobarAccesorios/{id}", (string id) =>
            {
                lock (s)
                {
                    var p = s.ById(id);
                    if (p == null) return Results.NotFound();
                    return Json(Rows(p.Accessories.OrderBy(a => a).Select(a => $"{p.Id}|{a}|1")));
                }
            });

            app.MapGet("/comprobarArma/{id}/{name}", (string id, string name) =>
            {
                lock (s)
                {
                    var p = s.ById(id);
                    int w = s.Weapons.FindIndex(x => x.Name == name) + 1;
                    return Bool(p != null && w > 0 && s.OwnsWeapon(p, w));
                }
            });

            app.MapGet("/comprobarAccesorio/{id}/{name}", (string id, string name) =>
            {
                lock (s)
                {
                    var p = s.ById(id);
                    int a = s.Accessories.FindIndex(x => x.Name == name) + 1;
                    return Bool(p != null && p.Accessories.Contains(a));
                }
            });

            app.MapGet("/comprarArma/{id}/{name}", (string id, string name) =>
            {
                lock (s)
                {
                    var p = s.ById(id);
                    int w = s.Weapons.FindIndex(x => x.Name == name) + 1;
                    if (p == null || w == 0) return Text("No se pudo realizar la compra");
                    if (s.OwnsWeapon(p, w)) return Text("Ya tienes esta arma");
                    return Buy(p, s.Weapons[w - 1], p.Weapons, w);
                }
            });

            app.MapGet("/comprarAccesorio/{id}/{name}", (string id, string name) =>
            {
                lock (s)
                {
                    var p = s.ById(id);
                    int a = s.Accessories.FindIndex(x => x.Name == name) + 1;
                    if (p == null || a == 0) return Text("No se pudo realizar la compra");
                    if (p.Accessories.Contains(a)) return Text("Ya tienes este accesorio");
                    return Buy(p, s.Accessories[a - 1], p.Accessories, a);
                }
            });

            app.MapGet("/insertarCodigo/{id}/{code}", (string id, string code) =>
            {
                lock (s)
                {
                    var p = s.ById(id);
                    if (p == null || !s.Codes.TryGetValue(code, out bool used) || used) return Bool(false);
                    s.Codes[code] = true;
                    p.Diamonds++;
                    return Bool(true);
                }
            });

            app.MapGet("/newPlayer/{user}/{email}/{password}", (string user, string email, string password) =>
            {
                lock (s)
                {
                    if (s.ByName(user) != null) return Bool(false);
                    s.Add(user, password, 100, 0, 0, 0, 0, 1, 1, new int[0], new int[0], email);
                    return Bool(true);
                }
            });

            app.MapGet("/usarPersonaje/{id}/{character}", (string id, int character) =>
            {
                lock (s)
                {
                    var p = s.ById(id);
                    if (p == null || character < 1 || character > 3) return Bool(false);
                    p.Character = character; // the favourite is the last character used
                    return Bool(true);
                }
            });

            app.MapGet("/invadir/{id}", (string id) => Change(s, id, p => p.Invasions++));
            app.MapGet("/conquistar/{id}", (string id) => Change(s, id, p => p.Conquests++));
            app.MapGet("/derrota/{id}", (string id) => Change(s, id, p => p.Defeats++));
            app.MapGet("/cerrarSesion/{id}", (string id) => Change(s, id, p => p.SignedIn = false));

            return app;
        }

        static IResult Buy(Player p, Item item, HashSet<int> owned, int itemId)
        {
            if (item.Price == Item.NotForSale) return Text("Este item no está a la venta");
            if (p.Gold < item.Price) return Text("No tienes suficiente oro");
            p.Gold -= item.Price;
            owned.Add(itemId);
            return Text("¡Compra realizada!");
        }

        static IResult Change(Store s, string id, Action<Player> change)
        {
            lock (s)
            {
                var p = s.ById(id);
                if (p != null) change(p);
                return Bool(p != null);
            }
        }

        // "-row-row-…-": the client drops the pieces holding a quote.
        static string Rows(IEnumerable<string> rows) => Quoted(string.Concat(rows.Select(r => "-" + r)) + "-");

        static string Quoted(string s) => "\"" + s + "\"";

        static IResult Json(string body) => Results.Text(body, "application/json; charset=utf-8");

        static IResult Bool(bool b) => Json(b ? "true" : "false");

        static IResult Text(string message) => Results.Text(message, "text/plain; charset=utf-8");
    }

    static class Program
    {
        static void Main(string[] args) => App.Build(args).Run();
    }
}
