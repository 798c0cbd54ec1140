// Namespace of the data-access runtime, named by the generated files' using directives.
namespace Dalsato.DataAccess
{
}
