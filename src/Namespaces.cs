// Namespaces the scripts import; nothing in them is used.
namespace ____GENERAL_FUNCS { }
namespace ____GENERAL_DEFINES { }
namespace ____SERVICES_SCRIPT { }
namespace EnumCalc { }
namespace Stores { }
namespace InAppPurchaseData { }
