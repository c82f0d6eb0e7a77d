/*
 * Imports Blazor component, rendering and web namespaces and declares _Imports, whose only member,
 * Execute, has an empty body.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Nimble.Blazor;
using Nimble.Blazor.Components;
namespace Nimble.Blazor
{
    public class _Imports
    {
        protected void Execute()
        {
        }
    }
}
