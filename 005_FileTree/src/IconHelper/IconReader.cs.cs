namespace IconHelper
{
}
