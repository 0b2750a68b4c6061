// Stand-in for the platform's native progress indicator (the product only keeps a pointer to one).
public struct AcMapProgressIndicator
{
}
