// The extension classes that `using Ext;` refers to stay in the global namespace; this declares the namespace.
namespace Ext { }
