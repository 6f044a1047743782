using Xamarin.Forms.Xaml;

// Every XAML file is compiled at build time, so a XAML fault fails the build instead of the page load.
[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
