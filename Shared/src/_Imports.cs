global using System.ComponentModel.DataAnnotations;
global using System.Threading.Tasks;
global using Extensions.Services.AppInitializer;
global using Extensions.Services.AppState;
global using Extensions.Services.GlobalState;
global using Extensions.Services.GlobalStateInitializer;
global using Extensions.Services.Platform;
global using Microsoft.AspNetCore.Components;
global using Microsoft.AspNetCore.Components.Forms;
global using Microsoft.AspNetCore.Components.Routing;
global using Microsoft.AspNetCore.Components.Web;
global using Microsoft.AspNetCore.Components.Web.Virtualization;
global using Microsoft.Extensions.DependencyInjection;
global using Microsoft.Extensions.Validation;
global using Microsoft.JSInterop;
global using pE.Pages;
global using pE.Services.AppInitializer;

global using pE.Services.AppState;
global using pE.Services.GlobalState;
global using Shared;
global using Shared.Classes.Shared.Models.FormModels;


global using static pE.Pages.JSlogger;

global using static Shared.Pages.Startup;
