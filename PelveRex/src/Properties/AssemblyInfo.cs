// Lets the tests reach the client's internal classes.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]
