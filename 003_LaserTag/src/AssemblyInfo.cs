// The tests reach the app's internal classes (AppModel, the scene views and states).
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Tests")]
