// STAND-IN for the company intranet, a sign-in service that can't be had outside the company.
// Only the routes that MuDbTools calls: login, a user's name, the catalog database's access data
// and the newest version. Users (oid, login, password, name) are kept in usuarios.json beside
// this file; the access data and the version come from appsettings.json. Tokens live in memory
// and only the ones issued here are answered.
using System.Collections.Concurrent;
using System.Text.Json;

var builder = WebApplication.CreateBuilder(args);
var app = builder.Build();

var usuarios = JsonSerializer.Deserialize<List<Usuario>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "usuarios.json")), JsonSerializerOptions.Web);
var tokens = new ConcurrentDictionary<string, int>();

bool TokenEmitido(HttpRequest requisicao) =>
    tokens.ContainsKey(requisicao.Headers.Authorization.ToString().Replace("Bearer ", ""));

app.MapPost("/login", (Login login) =>
{
    var usuario = usuarios.FirstOrDefault(u => u.Login == login.Usuario && u.Senha == login.Senha);

    if (usuario == null)
    {
        return Results.Ok(new { oid = 0, token = (string)null, valido = false });
    }

    var token = Guid.NewGuid().ToString("N");
    tokens[token] = usuario.Oid;

    return Results.Ok(new { oid = usuario.Oid, token, valido = true });
});

app.MapGet("/usuarios/{oid:int}", (int oid, HttpRequest requisicao) =>
{
    if (!TokenEmitido(requisicao))
    {
        return Results.Unauthorized();
    }

    var usuario = usuarios.FirstOrDefault(u => u.Oid == oid);

    return usuario == null ? Results.NotFound() : Results.Ok(new { nome = usuario.Nome });
});

app.MapGet("/dados-acesso-banco", (HttpRequest requisicao) =>
    TokenEmitido(requisicao) ? Results.Ok(app.Configuration.GetSection("DadosAcessoBanco").Get<Dictionary<string, string>>()) : Results.Unauthorized());

app.MapGet("/versao", () => Results.Ok(new { ultimaVersao = app.Configuration["UltimaVersao"] }));

app.Run();

record Usuario(int Oid, string Login, string Senha, string Nome);
record Login(string Usuario, string Senha);
