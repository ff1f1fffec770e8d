using Microsoft.Extensions.FileProviders;
using Shared;

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddRazorComponents()
    .AddInteractiveServerComponents();
// The app's services and the library's services its components inject, as the tests register them.
builder.Services.AddAppServices();
builder.Services.AddNortetixServices();

var app = builder.Build();

// An address no page answers is rendered at "/" so that the Router's NotFound (Routes.cs) takes it.
app.UseStatusCodePagesWithReExecute("/", createScopeForStatusCodePages: true);
app.UseAntiforgery();

app.MapStaticAssets();
// Bootstrap, Bootstrap Icons and Chart.js as `npm ci` installs them (see README).
app.UseStaticFiles(new StaticFileOptions
{
    FileProvider = new PhysicalFileProvider(Path.Combine(app.Environment.ContentRootPath, "node_modules")),
    RequestPath = "/lib",
});
// The pages live in the app's assembly (Shared), beside the root Routes.
app.MapRazorComponents<Web.Components.App>()
    .AddInteractiveServerRenderMode()
    .AddAdditionalAssemblies(typeof(Routes).Assembly);

app.Run();
