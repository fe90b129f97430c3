/*
 * Backs a page that shows either a book panel or a writer panel for a book received through Shell
 * navigation. ApplyQueryAttributes takes the book and records whether a Sharh key came with it.
 * The AboutBook and AboutWriter commands then switch the two visibility flags so one panel shows
 * at a time, starting with the book panel. Each setter raises a change notification only when the
 * value really changes.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using WeltaTra.Dtos;
using Microsoft.Maui.Controls;
using System;
using System.Threading.Tasks;

namespace WeltaTra.ViewModels;

public partial class AboutBookViewModel : BaseViewModel, IQueryAttributable
{
    private bool aboutBookVisiblity = true;
    public bool AboutBookVisiblity
    {
        get => aboutBookVisiblity;
        set
        {
            if (aboutBookVisiblity == value)
                return;

            aboutBookVisiblity = value;
            OnPropertyChanged();
        }
    }


    private bool aboutWriterVisiblity;
    public bool AboutWriterVisiblity
    {
        get => aboutWriterVisiblity;
        set
        {
            if (aboutWriterVisiblity == value)
                return;

            aboutWriterVisiblity = value;
            OnPropertyChanged();
        }
    }
    private bool _isSharh;
    public bool isSharh
    {
        get => _isSharh;
        set
        {
            if (_isSharh == value)
                return;

            _isSharh = value;
            OnPropertyChanged();
        }
    }
    private BookDto book;
    public BookDto Book
    {
        get => book;
        set
        {
            if (object.Equals(book, value))
                return;

            book = value;
            OnPropertyChanged();
        }
    }
    /// <summary>
    /// Runs as async void, so failures are caught here and shown as an alert. A book entry that is
    /// not a BookDto leaves Book as it was. isSharh depends only on whether the Sharh key is
    /// present, not on its value, and resets to false when the key is absent.
    /// </summary>
    public async void ApplyQueryAttributes(IDictionary<string, object> query)
    {
        try
        {
            if (query != null && query.ContainsKey("book"))
            {
                var selectedBook = query["book"] as BookDto;
                if (selectedBook != null)
                {
                    Book = selectedBook;
                }
            }
            if (query != null && query.ContainsKey("Sharh"))
            {
                isSharh = true;
            }
            else { isSharh = false; }
            query.Clear();
        }
        catch (Exception ex)
        {
            await ShowAlert(ex.Message);
        }
    }
    /// <summary>
    /// Sets both flags together so the two panels are never shown at once.
    /// </summary>
    [RelayCommand]
    public async Task AboutBook()
    {
        try
        {
            AboutBookVisiblity = true;
            AboutWriterVisiblity = false;
        }
        catch (Exception e)
        {

            throw;
        }

    }
    [RelayCommand]
    public async Task AboutWriter()
    {
        try
        {
            AboutBookVisiblity = false;
            AboutWriterVisiblity = true;
        }
        catch (Exception e)
        {

            throw;
        }

    }
}
