// Stands in for SimpleJSON, which the table readers only import: the namespace alone.
namespace SimpleJSON
{
}
