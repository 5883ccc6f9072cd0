// Namespaces the scripts import and take nothing from. Declaring them lets those using
// directives resolve.
namespace BW { }
namespace Deprecated { }
namespace EnumTypes { }
namespace MTool { }
namespace PJ.Book.Common { }
namespace PJ.TableStructEnum { }
namespace Protocols { }
namespace TABLE { }
namespace Tree { }
namespace UIHelper { }
