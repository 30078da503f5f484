<?xml version="1.0" encoding="utf-8"?>
<!-- Packing Sheet over the Report XML of the sales of one auction number. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" />
  <xsl:template match="/Report">
    <html>
      <head><title>Packing Sheet</title></head>
      <body>
        <h1>Packing Sheet</h1>
        <xsl:if test="not(ReportSales/ReportSale)">
          <p>No sale has this auction number.</p>
        </xsl:if>
        <xsl:for-each select="ReportSales/ReportSale">
          <table border="1" cellpadding="4">
            <tr>
              <th>From</th>
              <th>Ship To</th>
            </tr>
            <tr>
              <td><xsl:apply-templates select="/Report/Seller" /></td>
              <td><xsl:apply-templates select="Customer" /></td>
            </tr>
          </table>
          <p>
            Auction Number: <xsl:value-of select="Sale/AuctionNumber" /><br />
            Date Sold: <xsl:value-of select="substring(Sale/DateSold, 1, 10)" />
          </p>
          <table border="1" cellpadding="4">
            <tr>
              <th>Item Number</th>
              <th>Item</th>
              <th>Quantity</th>
              <th>Weight</th>
            </tr>
            <tr>
              <td><xsl:value-of select="InventoryItem/ItemNumber" /></td>
              <td><xsl:value-of select="InventoryItem/Title" /></td>
              <td><xsl:value-of select="Sale/Quantity" /></td>
              <td><xsl:value-of select="InventoryItem/Pounds" /> lb <xsl:value-of select="InventoryItem/Ounces" /> oz</td>
            </tr>
          </table>
          <hr />
        </xsl:for-each>
      </body>
    </html>
  </xsl:template>

  <xsl:template match="Seller|Customer">
    <xsl:value-of select="Name" /><br />
    <xsl:if test="Company != ''"><xsl:value-of select="Company" /><br /></xsl:if>
    <xsl:value-of select="Address1" /><br />
    <xsl:if test="Address2 != ''"><xsl:value-of select="Address2" /><br /></xsl:if>
    <xsl:value-of select="City" />, <xsl:value-of select="State" /><xsl:text> </xsl:text><xsl:value-of select="Zip" /><br />
    <xsl:value-of select="Country" />
  </xsl:template>
</xsl:stylesheet>
