/*
 * Callback signature that hands over a list of document categories for binding, returning nothing.
 */
using FrogExtractorLibrary.Data.Documents;
using FrogExtractorLibrary.Data.Users;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace VelmeRia.Controls
{
    internal delegate void BindDocumentCategoriesCallback(List<Category> documentCategories);
}
